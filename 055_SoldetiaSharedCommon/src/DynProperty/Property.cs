using System.Collections.Generic;

namespace Soldetia.Shared.Common.DynProperty
{
    /// <summary>
    /// A typed value cell. Writing a value that differs from the current one sets
    /// <see cref="Modified"/>; the reader clears it.
    /// </summary>
    public class Property<T> : IProperty
    {
        private T _value;

        public Property(T value)
        {
            _value = value;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(_value, value))
                    Modified = true;
                _value = value;
            }
        }

        /// <summary>
        /// The value boxed; a write must hold a <typeparamref name="T"/>.
        /// </summary>
        public object Val
        {
            get { return Value; }
            set { Value = (T)value; }
        }

        public bool Modified { get; set; }
    }
}
