using System.Xml.Serialization;

using Soldetia.Shared.Common;

namespace Soldetia.PC7000.WPF.NutProgPage.ViewModel
{
    /// <summary>
    /// One row of the rabbet list. An Absolute or AbsoluteNoCut row starts a board of its Length;
    /// the rows after it, up to the next such row, are placed on that board from its far end.
    /// </summary>
    public class NutInfo : ObservableObjectEx
    {
        private ItemRabbetType _type;
        private double _length;
        private double _depth;
        private bool _isEnable;

        public NutInfo()
        {
            _type = ItemRabbetType.Absolute;
            _isEnable = true;
        }

        public NutInfo(ItemRabbetType type, double length, double depth, bool isEnable)
        {
            _type = type;
            _length = length;
            _depth = depth;
            _isEnable = isEnable;
        }

        public ItemRabbetType Type
        {
            get { return _type; }
            set { SetExtended(() => Type, ref _type, value); }
        }

        public double Length
        {
            get { return _length; }
            set { SetExtended(() => Length, ref _length, value); }
        }

        public double Depth
        {
            get { return _depth; }
            set { SetExtended(() => Depth, ref _depth, value); }
        }

        public bool IsEnable
        {
            get { return _isEnable; }
            set { SetExtended(() => IsEnable, ref _isEnable, value); }
        }

        /// <summary>
        /// An Absolute or AbsoluteNoCut row starts a board.
        /// </summary>
        public bool IsRootType()
        {
            return Type == ItemRabbetType.Absolute || Type == ItemRabbetType.AbsoluteNoCut;
        }

        /// <summary>
        /// The length that the row takes from the board: a Cut also takes the saw kerf.
        /// </summary>
        public double UsedLength(double sawbladeWidth)
        {
            return Length + (Type == ItemRabbetType.Cut ? sawbladeWidth : 0.0);
        }

        public NutInfo Clone()
        {
            return new NutInfo(Type, Length, Depth, IsEnable);
        }
    }
}
