using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Soldetia.Shared.Common.Extensions
{
    /// <summary>
    /// Compares items by the value of one of their properties, named as text. The property is
    /// looked up on the type of the sample item.
    /// </summary>
    public class SortComparer<T> : IComparer<T>
    {
        private readonly PropertyInfo _property;
        private readonly ListSortDirection _direction;

        public SortComparer(T sample, string propertyName, ListSortDirection direction)
        {
            var type = sample != null ? sample.GetType() : typeof(T);
            _property = type.GetProperty(propertyName);
            _direction = direction;
        }

        public int Compare(T x, T y)
        {
            var result = Comparer.Default.Compare(_property.GetValue(x, null), _property.GetValue(y, null));
            return _direction == ListSortDirection.Descending ? -result : result;
        }
    }
}
