using System.Collections.Generic;

namespace Soldetia.Shared.Common.DynProperty
{
    /// <summary>
    /// Base for classes that keep their values in named <see cref="Property{T}"/> cells. A value
    /// is read with the same T as the cell was added with.
    /// </summary>
    public class DynProperty
    {
        private readonly Dictionary<string, IProperty> _properties = new Dictionary<string, IProperty>();

        /// <summary>
        /// Adds the cell <paramref name="property"/> (a <see cref="Property{T}"/>) under
        /// <paramref name="name"/>.
        /// </summary>
        /// <exception cref="System.ArgumentException">The name is taken already.</exception>
        protected void AddProperty(string name, object property)
        {
            _properties.Add(name, (IProperty)property);
        }

        /// <exception cref="KeyNotFoundException">No cell has the name.</exception>
        /// <exception cref="System.InvalidCastException">The cell holds another type.</exception>
        protected T GetValue<T>(string name)
        {
            return ((Property<T>)_properties[name]).Value;
        }

        /// <exception cref="KeyNotFoundException">No cell has the name.</exception>
        /// <exception cref="System.InvalidCastException">The value is not of the cell's type.</exception>
        protected void SetValue(string name, object value)
        {
            _properties[name].Val = value;
        }
    }
}
