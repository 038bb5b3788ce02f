namespace Soldetia.Shared.Common.DynProperty
{
    /// <summary>
    /// Untyped view of a <see cref="Property{T}"/>.
    /// </summary>
    public interface IProperty
    {
        object Val { get; set; }
    }
}
