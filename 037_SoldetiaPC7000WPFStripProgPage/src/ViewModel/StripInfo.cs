using Soldetia.Shared.Common;

namespace Soldetia.PC7000.WPF.StripProgPage.ViewModel
{
    /// <summary>
    /// One row of the strip list. An Absolute, AbsoluteCalculation or AutoMeasure row starts a
    /// group; each Cut row after it cuts Count strips of its Length from the group's board.
    /// </summary>
    public class StripInfo : ObservableObjectEx
    {
        private ItemStripType _type;
        private double _length;
        private int _count;
        private bool _isEnable;

        public StripInfo()
        {
            _type = ItemStripType.Absolute;
            _count = 1;
            _isEnable = true;
        }

        public StripInfo(ItemStripType type, double length, int count, bool isEnable)
        {
            _type = type;
            _length = length;
            _count = count;
            _isEnable = isEnable;
        }

        public ItemStripType Type
        {
            get { return _type; }
            set { SetExtended(() => Type, ref _type, value); }
        }

        public double Length
        {
            get { return _length; }
            set { SetExtended(() => Length, ref _length, value); }
        }

        public int Count
        {
            get { return _count; }
            set { SetExtended(() => Count, ref _count, value); }
        }

        public bool IsEnable
        {
            get { return _isEnable; }
            set { SetExtended(() => IsEnable, ref _isEnable, value); }
        }

        public bool IsRootType()
        {
            return Type == ItemStripType.Absolute || Type == ItemStripType.AbsoluteCalculation || Type == ItemStripType.AutoMeasure;
        }

        /// <summary>
        /// The length that the row takes from its group's board: each strip of a Cut row also takes
        /// the saw kerf. Disabled rows and rows with no count take nothing.
        /// </summary>
        public double UsedLength(double sawbladeWidth)
        {
            if (!IsEnable || Count <= 0 || IsRootType())
                return 0.0;
            return (Length + (Type == ItemStripType.Cut ? sawbladeWidth : 0.0)) * Count;
        }

        public StripInfo Clone()
        {
            return new StripInfo(Type, Length, Count, IsEnable);
        }
    }
}
