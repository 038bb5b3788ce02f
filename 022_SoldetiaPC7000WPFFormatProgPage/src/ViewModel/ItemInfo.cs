using Soldetia.Shared.Common;
using System;

namespace Soldetia.PC7000.WPF.FormatProgPage.ViewModel
{
    /// <summary>
    /// MVVM - ViewModel: ItemInfo
    /// </summary>
    public class ItemInfo : BaseProperty, IComparable
    {
        #region Constructors

        /// <summary>
        /// Initialize a new instance of the <see cref="ItemInfo"/> class.
        /// </summary>
        public ItemInfo(double itemLength = 0.0, double itemWidth = 0.0)
        {
            // The fields start at 0.0, so passing 0.0 raises no change notification. Any other
            // value raises one notification per size.
            ItemLength = itemLength;
            ItemWidth = itemWidth;
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Information about the part Length
        /// </summary>
        private double _itemLength;
        public double ItemLength
        {
            get { return _itemLength; }
            set
            {
                // Equals is used rather than ==, so NaN counts as equal to NaN. Setting NaN again
                // raises no second notification.
                if (!_itemLength.Equals(value))
                {
                    _itemLength = value;
                    OnPropertyChanged(nameof(ItemLength));
                }
            }
        }

        /// <summary>
        /// Information about the part Width
        /// </summary>
        private double _itemWidth;
        public double ItemWidth
        {
            get { return _itemWidth; }
            set
            {
                if (!_itemWidth.Equals(value))
                {
                    _itemWidth = value;
                    OnPropertyChanged(nameof(ItemWidth));
                }
            }
        }


        #endregion



        #region Public methods


        /// <summary>
        /// Perform comparison between this object and another ItemInfo object
        /// Need to implement IComparable
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            ItemInfo otherObject = obj as ItemInfo;
            if (otherObject != null)
            {
                // Length is compared first; width decides only when the lengths are equal.
                int lengthResult = ItemLength.CompareTo(otherObject.ItemLength);
                return lengthResult != 0 ? lengthResult : ItemWidth.CompareTo(otherObject.ItemWidth);
            }
            else
            {
                throw new ArgumentException("Object is not a ItemInfo");
            }
        }

        
        /// <summary>
        /// Copy the value of the ItemInfo item to this ItemInfo object
        /// </summary>
        /// <param name="item"></param>
        public virtual void CopyFrom(ItemInfo item)
        {
            // A null source leaves both sizes unchanged and raises no notification.
            if (item != null)
            {
                ItemLength = item.ItemLength;
                ItemWidth = item.ItemWidth;
            }
        }


        /// <summary>
        /// Copy the given length and width to this ItemInfo object
        /// </summary>
        public virtual void CopyFrom(double length, double width)
        {
            // Length is assigned before width, so listeners see the new length paired with the old
            // width.
            ItemLength = length;
            ItemWidth = width;
        }


        public void Reset()
        {
            ItemLength = 0.0;
            ItemWidth = 0.0;
        }

        #endregion

        #region Public methods - IsValid

        public bool IsValid()
        {
            // NaN or negative sizes fail this check, just as zero does.
            return ItemLength > 0.0 && ItemWidth > 0.0;
        }


        #endregion

    }
}
