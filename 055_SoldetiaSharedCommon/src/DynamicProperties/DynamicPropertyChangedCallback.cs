namespace Soldetia.Shared.Common.DynamicProperties
{
    /// <summary>
    /// Called after a <see cref="DynamicProperty{TOwner,TValue}"/> of <paramref name="target"/>
    /// was written.
    /// </summary>
    public delegate void DynamicPropertyChangedCallback<TOwner, TValue>(TOwner target, DynamicPropertyChangedParams<TOwner, TValue> args);
}
