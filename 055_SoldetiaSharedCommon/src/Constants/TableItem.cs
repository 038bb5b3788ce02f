/*
 * Holds one table's position, width and enabled flag as change-notifying properties and keeps the
 * constructor's values so SetDefault can put them back. Every setter goes through Set, which
 * raises PropertyChanged only when the value really differs. Equality and the hash use the three
 * current values and ignore the defaults.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Soldetia.Shared.Common.Constants
{
    /// <summary>
    /// One support table of the machine: position, width and whether it is in use. SetDefault
    /// restores the values the item was created with.
    /// </summary>
    public class TableItem : INotifyPropertyChanged
    {
        private readonly double _defaultPosition;
        private readonly bool _defaultEnable;
        private readonly double _defaultWidth;

        private double _position;
        private bool _enable;
        private double _width;

        public TableItem()
            : this(0, false, 0)
        {
        }

        public TableItem(double position, bool enable, double width)
        {
            // The defaults must be stored before SetDefault runs, since it copies them into the
            // live properties; no handler can be attached yet, so construction raises no event.
            _defaultPosition = position;
            _defaultEnable = enable;
            _defaultWidth = width;
            SetDefault();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public double Position
        {
            get => _position;
            set => Set(ref _position, value);
        }

        public bool Enable
        {
            get => _enable;
            set => Set(ref _enable, value);
        }

        public double Width
        {
            get => _width;
            set => Set(ref _width, value);
        }

        public void SetDefault()
        {
            Position = _defaultPosition;
            Enable = _defaultEnable;
            Width = _defaultWidth;
        }

        public override bool Equals(object obj)
        {
            // Only current values count: two items created with different defaults but now holding
            // the same position, flag and width are equal.
            return obj is TableItem item && item.Position.Equals(Position) && item.Enable == Enable && item.Width.Equals(Width);
        }

        public override int GetHashCode()
        {
            return Position.GetHashCode() ^ Enable.GetHashCode() ^ Width.GetHashCode();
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
