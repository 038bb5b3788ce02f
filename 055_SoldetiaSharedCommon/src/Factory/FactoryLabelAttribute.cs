using System;

namespace Soldetia.Shared.Common.Factory
{
    /// <summary>
    /// Tags a class with the label under which a <see cref="Factory{TKey,TBase}"/> creates it.
    /// A class may carry several labels.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class FactoryLabelAttribute : Attribute
    {
        public FactoryLabelAttribute(object label)
        {
            Label = label;
        }

        /// <summary>
        /// The label, compared with the factory key by Equals.
        /// </summary>
        public object Label { get; private set; }
    }
}
