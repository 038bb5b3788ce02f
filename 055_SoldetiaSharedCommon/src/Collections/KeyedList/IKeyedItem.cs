namespace Soldetia.Shared.Common.Collections.KeyedList
{
    /// <summary>
    /// An item that names its own key in a <see cref="KeyedList{TKey,TValue}"/>.
    /// </summary>
    public interface IKeyedItem<TKey>
    {
        TKey Key { get; }
    }
}
