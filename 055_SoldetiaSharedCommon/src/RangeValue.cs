/*
 * Keeps a comparable value clamped between two bounds and raises PropertyChanged when a bound or
 * the value changes. Only setting Value clamps; changing a bound later does not move the current
 * value. The parameterless constructor leaves all three at default(T).
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// A value kept inside its range: a value set outside the limits is clamped to them.
    /// XML-serializable, as it is part of the machine configuration.
    /// </summary>
    public class RangeValue<T> : INotifyPropertyChanged where T : IComparable<T>
    {
        private T _lowerBound;
        private T _upperBound;
        private T _value;

        public RangeValue()
        {
        }

        public RangeValue(T lowerBound, T upperBound, T value)
        {
            _lowerBound = lowerBound;
            _upperBound = upperBound;
            // The value is clamped once here: with bounds 0 and 10, a value of 15 is stored as 10.
            _value = Ranges.Create(lowerBound, upperBound).Bound(value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T LowerBound
        {
            get { return _lowerBound; }
            set { SetField(ref _lowerBound, value); }
        }

        public T UpperBound
        {
            get { return _upperBound; }
            set { SetField(ref _upperBound, value); }
        }

        public T Value
        {
            get { return _value; }
            // Clamps against the bounds as they are at this moment, so set the bounds before
            // Value. For int, with both bounds still 0, any value is stored as 0.
            set { SetField(ref _value, Ranges.Create(_lowerBound, _upperBound).Bound(value)); }
        }

        private void SetField(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
