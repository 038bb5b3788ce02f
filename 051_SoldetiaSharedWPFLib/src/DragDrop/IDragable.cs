namespace Soldetia.Shared.WPF.Lib.DragDrop
{
    /// <summary>
    /// A drag source's view model: removes an item that was moved away by drag and drop.
    /// </summary>
    public interface IDragable
    {
        void Remove(object item);
    }
}
