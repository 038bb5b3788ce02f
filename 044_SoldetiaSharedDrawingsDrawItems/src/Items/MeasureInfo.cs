/*
 * Holds the settings a Ruler reads while rendering and announces every change through
 * PropertyChanged, which the Ruler uses to redraw. Set raises the event on every assignment, even
 * when the value is unchanged, so each write causes one redraw.
 */
using System.ComponentModel;
using System.Windows;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// What a ruler shows: PhysicalLength units of Dimension over its length, a labelled mark every
    /// Divisor units, divided the Divides way, counting in FlowDirection. A Ruler redraws when a
    /// value changes.
    /// </summary>
    public class MeasureInfo : INotifyPropertyChanged
    {
        private DisplayUnit _dimension;
        private double _physicalLength;
        private double _divisor;
        private Division _divides;
        private FlowDirection _flowDirection;
        private InchNumerator _inchNumerator;
        private int _offset;

        /// <summary>
        /// All values stay at their defaults; with PhysicalLength 0 a Ruler draws nothing until it
        /// is set.
        /// </summary>
        public MeasureInfo()
        {
        }

        /// <param name="offset">Value of the ruler's start.</param>
        public MeasureInfo(DisplayUnit dimension, double physicalLength, double divisor, Division divides,
            FlowDirection flowDirection = FlowDirection.LeftToRight, int offset = 0)
        {
            // InchNumerator is not taken here and keeps its default.
            _dimension = dimension;
            _physicalLength = physicalLength;
            _divisor = divisor;
            _divides = divides;
            _flowDirection = flowDirection;
            _offset = offset;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public DisplayUnit Dimension { get => _dimension; set => Set(ref _dimension, value, nameof(Dimension)); }

        public double PhysicalLength { get => _physicalLength; set => Set(ref _physicalLength, value, nameof(PhysicalLength)); }

        public double Divisor { get => _divisor; set => Set(ref _divisor, value, nameof(Divisor)); }

        public Division Divides { get => _divides; set => Set(ref _divides, value, nameof(Divides)); }

        public FlowDirection FlowDirection { get => _flowDirection; set => Set(ref _flowDirection, value, nameof(FlowDirection)); }

        public InchNumerator InchNumerator { get => _inchNumerator; set => Set(ref _inchNumerator, value, nameof(InchNumerator)); }

        /// <summary>
        /// Added to every label value but not to mark positions; with Offset 50 the first label
        /// reads 50.
        /// </summary>
        public int Offset { get => _offset; set => Set(ref _offset, value, nameof(Offset)); }

        private void Set<T>(ref T field, T value, string name)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
