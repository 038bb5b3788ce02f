namespace Soldetia.Shared.Common.DynamicProperties
{
    /// <summary>
    /// The property written, with the value before and after the write.
    /// </summary>
    public class DynamicPropertyChangedParams<TOwner, TValue>
    {
        public DynamicPropertyChangedParams(DynamicProperty<TOwner, TValue> property, TValue oldValue, TValue newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DynamicProperty<TOwner, TValue> Property { get; private set; }

        public TValue OldValue { get; private set; }

        public TValue NewValue { get; private set; }
    }
}
