namespace Soldetia.Shared.WPF.Lib.DragDrop
{
    /// <summary>
    /// A drop target's view model: takes an item dropped at <paramref name="insertIndex"/>.
    /// </summary>
    public interface IDropable
    {
        void Drop(object item, int insertIndex);
    }
}
