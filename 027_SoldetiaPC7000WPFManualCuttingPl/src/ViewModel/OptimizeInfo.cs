/*
 * Holds one editable row of a hand-made cutting plan as a bindable object. Every setter goes
 * through MVVM Light's Set, which raises PropertyChanged only when the value actually changes. The
 * guid is fixed at construction and has no setter, so it identifies the row for its whole life,
 * while Copy makes a twin with a fresh guid.
 */
using System;

using GalaSoft.MvvmLight;

namespace Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel
{
    /// <summary>
    /// One row of a hand-made cutting plan. A stripe row holds the strip width in Height; a rect
    /// row holds the part's Height and Width and how many times it is cut (Number).
    /// </summary>
    public class OptimizeInfo : ObservableObject
    {
        #region private member
        /// <summary>
        /// Identity of the row; only the constructors assign it.
        /// </summary>
        private Guid _guid;
        private OptimizeItemType _type;
        private double _width;
        private double _height;
        private int _number;
        private string _description;
        private string _text1;
        private bool _isAutoWidth;
        #endregion

        #region Constructors
        /// <summary>
        /// Default row: a stripe with zero sizes, Number 1, empty texts and IsAutoWidth off.
        /// </summary>
        public OptimizeInfo() : this(Guid.NewGuid(), OptimizeItemType.Stripe, 0.0, 0.0, 1, string.Empty, string.Empty, false)
        {
        }

        /// <summary>
        /// Rows built from values get a new guid and always start with IsAutoWidth false.
        /// </summary>
        public OptimizeInfo(OptimizeItemType type, double width, double height, int number, string description, string text1)
            : this(Guid.NewGuid(), type, width, height, number, description, text1, false)
        {
        }

        /// <summary>
        /// Takes every value as given; no size or count is checked, so zero or negative values pass
        /// through.
        /// </summary>
        public OptimizeInfo(Guid guid, OptimizeItemType type, double width, double height, int number, string description, string text1, bool isAutoWidth)
        {
            _guid = guid;
            _type = type;
            _width = width;
            _height = height;
            _number = number;
            _description = description;
            _text1 = text1;
            _isAutoWidth = isAutoWidth;
        }
        #endregion

        #region public Properties
        public Guid Guid
        {
            get { return _guid; }
        }

        public OptimizeItemType Type
        {
            get { return _type; }
            set { Set(() => Type, ref _type, value); }
        }

        public double Width
        {
            get { return _width; }
            set { Set(() => Width, ref _width, value); }
        }

        public double Height
        {
            get { return _height; }
            set { Set(() => Height, ref _height, value); }
        }

        public int Number
        {
            get { return _number; }
            set { Set(() => Number, ref _number, value); }
        }

        public string Description
        {
            get { return _description; }
            set { Set(() => Description, ref _description, value); }
        }

        public string Text1
        {
            get { return _text1; }
            set { Set(() => Text1, ref _text1, value); }
        }

        public bool IsAutoWidth
        {
            get { return _isAutoWidth; }
            set { Set(() => IsAutoWidth, ref _isAutoWidth, value); }
        }
        #endregion

        /// <summary>
        /// A new row with the same values and a guid of its own.
        /// </summary>
        public OptimizeInfo Copy()
        {
            // The fresh guid keeps the copy apart from its source in any lookup by Guid, while
            // every other value, IsAutoWidth included, carries over.
            return new OptimizeInfo(Guid.NewGuid(), _type, _width, _height, _number, _description, _text1, _isAutoWidth);
        }
    }
}
