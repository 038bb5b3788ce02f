using System;

namespace Soldetia.Shared.Common.DynamicProperties
{
    /// <summary>
    /// A named value slot that any owner object can hold. The values themselves live in
    /// <see cref="Extender.Global"/>.
    /// </summary>
    public abstract class DynamicProperty
    {
        protected DynamicProperty(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// What an owner reads before its first write.
        /// </summary>
        internal abstract object DefaultValue { get; }

        /// <summary>
        /// Checks that a boxed value has the declared type and returns it.
        /// </summary>
        /// <exception cref="InvalidCastException">The value is of another type.</exception>
        internal abstract object CheckValue(object value);

        /// <summary>
        /// Calls a callback registered for this property.
        /// </summary>
        internal abstract void RaiseChanged(Delegate callback, object owner, object oldValue, object newValue);

        public override string ToString()
        {
            return Name;
        }
    }
}
