using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Soldetia.Shared.Common.Constants
{
    /// <summary>
    /// One saw axis: whether it is in use and the range it may travel in. SetDefault restores the
    /// values the item was created with.
    /// </summary>
    public class SawAxisItem : INotifyPropertyChanged
    {
        private readonly double _defaultFactor;
        private readonly double _defaultLower;
        private readonly double _defaultUpper;
        private readonly bool _defaultEnable;

        private double _factor;
        private bool _enable;

        public SawAxisItem()
            : this(1, 0, 0, false)
        {
        }

        public SawAxisItem(double factor, double lower, double upper, bool enable)
        {
            _defaultFactor = factor;
            _defaultLower = lower;
            _defaultUpper = upper;
            _defaultEnable = enable;
            Range = new Range<double>(lower, upper);
            SetDefault();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public double Factor
        {
            get => _factor;
            set => Set(ref _factor, value);
        }

        public bool Enable
        {
            get => _enable;
            set => Set(ref _enable, value);
        }

        /// <summary>
        /// Travel range; it raises its own PropertyChanged when a bound changes.
        /// </summary>
        public Range<double> Range { get; set; }

        public void SetDefault()
        {
            Factor = _defaultFactor;
            Enable = _defaultEnable;
            Range.LowerBound = _defaultLower;
            Range.UpperBound = _defaultUpper;
        }

        public override bool Equals(object obj)
        {
            return obj is SawAxisItem item && item.Factor.Equals(Factor) && item.Enable == Enable
                   && item.Range.LowerBound.Equals(Range.LowerBound) && item.Range.UpperBound.Equals(Range.UpperBound);
        }

        public override int GetHashCode()
        {
            return Factor.GetHashCode() ^ Enable.GetHashCode() ^ Range.LowerBound.GetHashCode() ^ Range.UpperBound.GetHashCode();
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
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
