using System;
using System.Xml.Serialization;

namespace Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel
{
    /// <summary>
    /// Class CutoutsInfo.
    /// Implements the <see cref="GalaSoft.MvvmLight.ObservableObject" />
    /// Implements the <see cref="IFileBase" />
    /// </summary>
    /// <seealso cref="GalaSoft.MvvmLight.ObservableObject" />
    /// <seealso cref="IFileBase" />
    [XmlInclude(typeof(ItemInfo))]
    [XmlInclude(typeof(ItemInfoCollection))]
    [XmlInclude(typeof(CutoutsInfo))]
    public class CutoutsInfo : GalaSoft.MvvmLight.ObservableObject, IComparable, ICloneable, Soldetia.Shared.Common.IO.IFileBase
    {
        /// <summary>
        /// The length
        /// </summary>
        private double _length;

        /// <summary>
        /// The width
        /// </summary>
        private double _width;

        /// <summary>
        /// The item information collection
        /// </summary>
        private ItemInfoCollection _itemInfoCollection = new ItemInfoCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="CutoutsInfo" /> class.
        /// </summary>
        public CutoutsInfo()
        {
            // These assignments go through the setters, so they raise PropertyChanged, unlike the
            // second constructor.
            Length = 0;
            Width = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CutoutsInfo" /> class.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <param name="width">The width.</param>
        public CutoutsInfo(double length, double width)
        {
            _length = length;
            _width = width;
        }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>The length.</value>
        public double Length
        {
            get
            {
                return _length;
            }
            set
            {
                Set(() => Length, ref _length, value);
            }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                Set(() => Width, ref _width, value);
            }
        }

        #region Interface IComparable

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>System.Int32.</returns>
        /// <exception cref="System.ArgumentException">Object is not a CutoutsInfo</exception>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;
            if (obj is CutoutsInfo otherCutoutsInfo)
                return Length.CompareTo(otherCutoutsInfo.Length) != 0 ? Length.CompareTo(otherCutoutsInfo.Length) : Width.CompareTo(otherCutoutsInfo.Width);
            throw new ArgumentException("Object is not a CutoutsInfo");
        }

        /// <summary>
        /// Clones the specified object.
        /// </summary>
        /// <returns>object.</returns>
        public object Clone()
        {
            // This is a shallow copy, so the clone shares the same ItemInfoCollection instance.
            return MemberwiseClone();
        }
        #endregion

        /// <summary>
        /// Clones the object.
        /// </summary>
        /// <returns>CutoutsInfo.</returns>
        public CutoutsInfo CloneObject()
        {
            return Clone() as CutoutsInfo;
        }

        /// <summary>
        /// Gets or sets the item information collection.
        /// </summary>
        /// <value>The item information collection.</value>
        public ItemInfoCollection ItemInfoCollection
        {
            get { return _itemInfoCollection; }
            // The setter raises no change notification.
            set { _itemInfoCollection = value; }
        }

        #region Interface IFileBase

        /// <summary>
        /// Sets the default.
        /// </summary>
        public void SetDefault()
        {
            // This adds to the current collection, so calling it twice yields two default items.
            _itemInfoCollection.SetDefault();
        }

        #endregion
    }
}
