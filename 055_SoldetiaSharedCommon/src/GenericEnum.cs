namespace Soldetia.Shared.Common
{
    /// <summary>
    /// Base of the type-safe enums: a class whose members are its public static readonly fields of
    /// type <typeparamref name="TValue"/>.
    /// </summary>
    public abstract class GenericEnum<TSelf, TValue> where TSelf : GenericEnum<TSelf, TValue>
    {
    }
}
