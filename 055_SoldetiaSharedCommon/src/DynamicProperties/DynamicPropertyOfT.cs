using System;

namespace Soldetia.Shared.Common.DynamicProperties
{
    /// <summary>
    /// A typed value per <typeparamref name="TOwner"/> instance, stored in
    /// <see cref="Extender.Global"/>; a write fires the change callbacks registered there.
    /// </summary>
    public class DynamicProperty<TOwner, TValue> : DynamicProperty
    {
        private readonly TValue _defaultValue;

        public DynamicProperty(string name, TValue defaultValue) : base(name)
        {
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// The value stored for <paramref name="owner"/>, or the default until the first write.
        /// </summary>
        public TValue Get(TOwner owner)
        {
            return (TValue)Extender.Global.GetProperty(owner, this);
        }

        public void Set(TOwner owner, TValue value)
        {
            Extender.Global.SetProperty(owner, this, value);
        }

        internal override object DefaultValue
        {
            get { return _defaultValue; }
        }

        internal override object CheckValue(object value)
        {
            if (value == null ? default(TValue) != null : !(value is TValue))
            {
                throw new InvalidCastException(string.Format("{0} takes a {1}, not {2}.",
                    Name, typeof(TValue).Name, value == null ? "null" : value.GetType().Name));
            }

            return value;
        }

        internal override void RaiseChanged(Delegate callback, object owner, object oldValue, object newValue)
        {
            ((DynamicPropertyChangedCallback<TOwner, TValue>)callback)((TOwner)owner,
                new DynamicPropertyChangedParams<TOwner, TValue>(this, (TValue)oldValue, (TValue)newValue));
        }
    }
}
