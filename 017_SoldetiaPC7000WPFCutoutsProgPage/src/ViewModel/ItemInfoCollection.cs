using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Localization;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;

namespace Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel
{
    /// <summary>
    /// Class ItemInfoCollection.
    /// Implements the <see cref="Collection{ItemInfo}" />
    /// Implements the <see cref="IFileBase" />
    /// </summary>
    /// <seealso cref="Collection{ItemInfo}" />
    /// <seealso cref="IFileBase" />
    public class ItemInfoCollection : ObservableCollection<ItemInfo>, IFileBase
    {
        #region Public Events

        /// <summary>
        /// Occurs when [modified].
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs> Modified;

        /// <summary>
        /// Occurs when [property changing].
        /// </summary>
        public event EventHandler<PropertyChangingEventArgs> PropertyChanging;

        /// <summary>
        /// Occurs when [collection changed ex].
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChangedEx;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether [enable notification].
        /// </summary>
        /// <value><c>true</c> if [enable notification]; otherwise, <c>false</c>.</value>
        public bool EnableNotification { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Enables all.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableAll(bool enable = true)
        {
            foreach (ItemInfo item in this)
                item.IsEnable = enable;
        }

        /// <summary>
        /// Resets the number of cuts.
        /// </summary>
        public void ResetNumberOfCuts()
        {
            foreach (ItemInfo item in this)
                item.NumberOfCuts = 0;
        }

        /// <summary>
        /// Adds the new item.
        /// </summary>
        /// <param name="sawbladeDiameter">The sawblade diameter.</param>
        /// <param name="sawbladeCorrection">The sawblade correction.</param>
        /// <param name="length">The length.</param>
        /// <param name="width">The width.</param>
        /// <returns>System.Int32.</returns>
        public int AddNewItem(double sawbladeDiameter, double sawbladeCorrection, double length = 0, double width = 0)
        {
            // A zero diameter is replaced by 100 so that a new cutout always has a non-zero size.
            if (sawbladeDiameter.Equals(0))
                sawbladeDiameter = 100.0;
            // A negative correction widens the cutout by twice its amount, once for each side. For
            // example, a diameter of 100 with a correction of -2 gives 104.
            if (sawbladeCorrection < 0)
                sawbladeDiameter += -2.0 * sawbladeCorrection;
            Random ran = new Random();
            // Random.Next throws if its upper bound is negative, so the bound is clamped to zero.
            // With a panel smaller than the blade, or the default size of 0, the cutout is placed
            // at 0.
            int rv1 = ran.Next(0, Math.Max(0, (int)(width - sawbladeDiameter)));//define random number 1
            int rv2 = ran.Next(0, Math.Max(0, (int)(length - sawbladeDiameter)));//define random number 2
            // The cutout is square, with both sides equal to the corrected diameter. The first
            // random value goes to the constructor's X argument and the second to its Y argument.
            ItemInfo newItem = new ItemInfo(ItemInfoType.Position, rv1, rv2, sawbladeDiameter, sawbladeDiameter);
            Add(newItem);
            // Ids are renumbered from 1 after every change, so an Id always equals the position
            // plus one.
            UpdateIndex();
            return IndexOf(newItem);
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="col">The col.</param>
        public void CopyFrom(IEnumerable<ItemInfo> col)
        {
            // This copies references to the items, not clones of them. Clear raises Reset, which
            // carries no OldItems, so the handlers on the old items are not detached here.
            Clear();
            foreach (ItemInfo item in col)
                Add(item);
            UpdateIndex();
        }

        /// <summary>
        /// Inserts the item.
        /// </summary>
        /// <param name="selectIndex">Index of the select.</param>
        /// <param name="sawbladeDiameter">The sawblade diameter.</param>
        /// <param name="sawbladeCorrection">The sawblade correction.</param>
        /// <param name="length">The length.</param>
        /// <param name="width">The width.</param>
        public void InsertItem(int selectIndex, double sawbladeDiameter, double sawbladeCorrection, double length = 0, double width = 0)
        {
            if (sawbladeDiameter.Equals(0))
                sawbladeDiameter = 100.0;
            if (sawbladeCorrection < 0)
                sawbladeDiameter += -2.0 * sawbladeCorrection;
            Random ran = new Random();
            int rv1 = ran.Next(0, Math.Max(0, (int)(width - sawbladeDiameter)));//define random number 1
            int rv2 = ran.Next(0, Math.Max(0, (int)(length - sawbladeDiameter)));//define random number 2
            ItemInfo newItem = new ItemInfo(ItemInfoType.Position, rv1, rv2, sawbladeDiameter, sawbladeDiameter);
            InsertItem(selectIndex, newItem);
            UpdateIndex();
        }

        /// <summary>
        /// Removes the items.
        /// </summary>
        /// <param name="list">The list.</param>
        public void RemoveItems(System.Collections.IList list)
        {
            // The list is walked from the end. If the list passed in is the live selection,
            // removing an item can shrink it, and walking backwards keeps the remaining indices
            // valid.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                ItemInfo item = (ItemInfo)list[i];
                // If an item is not in this collection, IndexOf returns -1 and RemoveAt throws.
                RemoveAt(IndexOf(item));
            }
            UpdateIndex();
        }

        /// <summary>
        /// Gets the item information types.
        /// </summary>
        /// <returns>ObservableCollection&lt;ItemInfoType&gt;.</returns>
        public ObservableCollection<ItemInfoType> GetItemInfoTypes()
        {
            // Each corner type may be used at most once, so the corner types already in use are
            // removed. Position is always offered because it can be used any number of times.
            ObservableCollection<ItemInfoType> retList = new ObservableCollection<ItemInfoType>();
            retList.Add(ItemInfoType.BottomLeft);
            retList.Add(ItemInfoType.BottomRight);
            retList.Add(ItemInfoType.TopLeft);
            retList.Add(ItemInfoType.TopRight);
            foreach (ItemInfo i in this)
                if (retList.Contains(i.ItemInfoType))
                    retList.Remove(i.ItemInfoType);
            retList.Add(ItemInfoType.Position);
            return retList;
        }

        /// <summary>
        /// Determines whether Is Contained By Rect.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="exceptItem">The except item.</param>
        /// <returns><c>true</c> if item is contained; otherwise, <c>false</c>.</returns>
        public bool IsContainedByRect(ItemInfo item, ItemInfo exceptItem)
        {
            // This is true if any other cutout lies inside the given one. Passing the edited item
            // as exceptItem keeps it from matching itself.
            return this.Any(itemInfo => itemInfo != exceptItem && itemInfo.IsContainedBy(item));
        }

        /// <summary>
        /// Determines whether Contains Rect.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="exceptItem">The except item.</param>
        /// <returns><c>true</c> if item is contained; otherwise, <c>false</c>.</returns>
        public bool ContainsRect(ItemInfo item, ItemInfo exceptItem)
        {
            return this.Any(itemInfo => itemInfo != exceptItem && itemInfo.Contains(item));
        }
        /// <summary>
        /// Converts to.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <param name="width">The width.</param>
        /// <param name="sawbladeDiameter">The sawblade diameter.</param>
        /// <param name="sawbladeWidth">Width of the sawblade.</param>
        /// <param name="sawbladeCorrection">The sawblade correction.</param>
        /// <param name="rightToLeft">if set to <c>true</c> [right to left].</param>
        /// <returns>Collection&lt;Soldetia.PC7000.BusinessLogic.Interface.WFCommands.Items&gt;.</returns>
        public Collection<Soldetia.PC7000.BusinessLogic.Interface.WFCommands.Items> ConvertTo(
            double length, double width, double sawbladeDiameter, double sawbladeWidth,
            double sawbladeCorrection = 0, bool rightToLeft = true)
        {
            // The result holds the Y list first and the X list second, and callers depend on that
            // order.
            Soldetia.PC7000.BusinessLogic.Interface.WFCommands.Items xItems = new Soldetia.PC7000.BusinessLogic.Interface.WFCommands.Items();
            Soldetia.PC7000.BusinessLogic.Interface.WFCommands.Items yItems = new Soldetia.PC7000.BusinessLogic.Interface.WFCommands.Items();
            Collection<Soldetia.PC7000.BusinessLogic.Interface.WFCommands.Items> retItems = new Collection<Soldetia.PC7000.BusinessLogic.Interface.WFCommands.Items>() { yItems, xItems };
            ItemsDictionary xDic = new ItemsDictionary();
            ItemsDictionary yDic = new ItemsDictionary();
            foreach (ItemInfo itemInfo in this)
            {
                // The cut count is reset on every item, including disabled or invalid items, which
                // are then left out of the commands.
                itemInfo.NumberOfCuts = 0;
                if (itemInfo.IsEnable && itemInfo.IsValid(sawbladeDiameter, sawbladeCorrection))
                {
                    // The blade centre is moved in by one radius from each edge, and the
                    // correction is subtracted on both sides. For example, with XPos 0, Width 200,
                    // diameter 100 and correction 0, the cut runs from 50 to 150.
                    double rad = sawbladeDiameter / 2.0;
                    double fromX = itemInfo.XPos + rad - sawbladeCorrection;
                    double toX = itemInfo.XPos + itemInfo.Width - rad + sawbladeCorrection;
                    // For right-to-left cutting, the start and end are swapped so the cut runs in
                    // the machine's direction.
                    if (rightToLeft) //save direction ...
                    {
                        double tmp = fromX;
                        fromX = toX;
                        toX = tmp;
                    }
                    // Corner cutouts cut in a fixed direction along this axis. The left and right
                    // corners are mirrored again on the X pass below.
                    CutoutMode cutoutMode = CutoutMode.None;
                    switch (itemInfo.ItemInfoType)
                    {
                        case ItemInfoType.TopRight:
                        case ItemInfoType.BottomRight:
                            cutoutMode = rightToLeft ? CutoutMode.BeginOfPlate : CutoutMode.EndOfPlate;
                            break;
                        case ItemInfoType.TopLeft:
                        case ItemInfoType.BottomLeft:
                            cutoutMode = rightToLeft ? CutoutMode.EndOfPlate : CutoutMode.BeginOfPlate;
                            break;
                    }
                    double shorter = sawbladeWidth;
                    // A cut on an edge is only made when it does not lie on the panel border. The
                    // far edge is moved in by the blade width so the kerf stays inside the cutout.
                    if (itemInfo.YPos > 0) //favormost cutoutitem on the left/top
                        yDic.AddItem(itemInfo.YPos, fromX, toX, cutoutMode, itemInfo);
                    if (itemInfo.YPos + itemInfo.Length < length) //favormost cutoutitem on the right/bottom
                        yDic.AddItem(itemInfo.YPos + itemInfo.Length - shorter, fromX, toX, cutoutMode, itemInfo);

                    //transferen YPos from Panel Left to Sawblade Left, and for X axes correct it also ...
                    double realYPos = length - itemInfo.YPos;
                    // The X-axis commands measure Y from the opposite panel edge, so the range is
                    // mirrored against length. For example, with length 1000, YPos 100, Length 200
                    // and radius 50, the range is 750 to 850.
                    fromX = realYPos - itemInfo.Length + rad - sawbladeCorrection;
                    toX = realYPos - rad + sawbladeCorrection;
                    if (rightToLeft) //save direction ...
                    {
                        double tmp = fromX;
                        fromX = toX;
                        toX = tmp;
                    }
                    cutoutMode = CutoutMode.None;
                    switch (itemInfo.ItemInfoType)
                    {
                        case ItemInfoType.TopLeft:
                        case ItemInfoType.BottomLeft:
                            cutoutMode = rightToLeft ? CutoutMode.BeginOfPlate : CutoutMode.EndOfPlate;
                            break;
                        case ItemInfoType.TopRight:
                        case ItemInfoType.BottomRight:
                            cutoutMode = rightToLeft ? CutoutMode.EndOfPlate : CutoutMode.BeginOfPlate;
                            break;
                    }
                    shorter = sawbladeWidth;
                    if (itemInfo.XPos > 0) //favormost cutoutitem on the left/top
                        xDic.AddItem(itemInfo.XPos, fromX, toX, cutoutMode, itemInfo);
                    if (itemInfo.XPos + itemInfo.Width < width) //favormost cutoutitem on the right/bottom
                        xDic.AddItem(itemInfo.XPos + itemInfo.Width - shorter, fromX, toX, cutoutMode, itemInfo);
                }
            }
            foreach (var pair in yDic)
            {
                if (pair.Value != null)
                    foreach (CutoutItem item in CollectionExtension.Sort(pair.Value, new SortComparer<CutoutItem>(pair.Value[0], "Up", rightToLeft ? ListSortDirection.Descending : ListSortDirection.Ascending)))
                        yItems.Add(item); //sort y items with x down or up ...
            }
            // All Y cuts are then sorted by length, longest first. A stable order is not
            // guaranteed among cuts of equal length.
            if (yItems.Count > 1)
            {
                IList<BaseItem> collection = yItems.Sort(new SortComparer<BaseItem>(yItems[0], nameof(BaseItem.Length), ListSortDirection.Descending)); //sort y items with y from long to short ...
                yItems.Clear();
                foreach (BaseItem item in collection) yItems.Add(item);
            }
            foreach (var pair in xDic)
            {
                if (pair.Value != null)
                    foreach (CutoutItem item in CollectionExtension.Sort(pair.Value, new SortComparer<CutoutItem>(pair.Value[0], "Up", rightToLeft ? ListSortDirection.Descending : ListSortDirection.Ascending)))
                        xItems.Add(item); //sort x items with y down or up ...
            }
            if (xItems.Count > 1)
            {
                IList<BaseItem> collection = xItems.Sort(new SortComparer<BaseItem>(xItems[0], nameof(BaseItem.Length), ListSortDirection.Descending)); //sort x items with x from long to short ...
                xItems.Clear();
                foreach (BaseItem item in collection) xItems.Add(item);
            }
            // When both axes have cuts, the first command of each list is added to the end of the
            // other. Because of this, xItems.First() already sees the item added on the line
            // before.
            if (xItems.Count > 0 && yItems.Count > 0) //add dummy item ...
            {
                xItems.Add(yItems.First());
                yItems.Add(xItems.First());
            }
            return retItems;
        }

        /// <summary>
        /// Moves the item one position up.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Up(ItemInfo item)
        {
            int index = IndexOf(item);
            // Moving the first item up, or an item that is not found, does nothing.
            if (index > 0)
            {
                ItemInfo previous = this[index - 1];
                this[index] = previous;
                this[index - 1] = item;
                UpdateIndex();
            }
        }

        /// <summary>
        /// Moves the item one position down.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Down(ItemInfo item)
        {
            int index = IndexOf(item);
            // Moving the last item down, or an item that is not found, does nothing.
            if (index >= 0 && index < Count - 1)
            {
                ItemInfo next = this[index + 1];
                this[index] = next;
                this[index + 1] = item;
                UpdateIndex();
            }
        }

        /// <summary>
        /// Determines whether any item is enabled.
        /// </summary>
        /// <returns><c>true</c> if any item is enabled; otherwise, <c>false</c>.</returns>
        public bool IsOnSelected()
        {
            return this.Any(item => item.IsEnable);
        }

        /// <summary>
        /// Finds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The index of the item, or -1 if it is not found.</returns>
        public int Find(ItemInfo item)
        {
            if (item == null)
                return -1;
            // The lookup matches by CompareTo, but the result is the index of this exact instance,
            // which can be -1.
            if (this.Any(element => item.CompareTo(element) == 0))
                return IndexOf(item);
            return -1;
        }

        /// <summary>
        /// Gets the selected items sorted by their index.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <returns>IOrderedEnumerable&lt;KeyValuePair&lt;System.Int32, ItemInfo&gt;&gt;.</returns>
        public IOrderedEnumerable<KeyValuePair<int, ItemInfo>> GetSortedSelectedItems(System.Collections.IList list)
        {
            Dictionary<int, ItemInfo> selectedItems = new Dictionary<int, ItemInfo>();
            foreach (ItemInfo item in list)
            {
                int index = IndexOf(item);
                // Dictionary.Add throws if the list contains the same item twice.
                selectedItems.Add(index, item);
            }
            return selectedItems.OrderBy(pair => pair.Key);
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Raises the <see cref="M:System.Collections.ObjectModel.ObservableCollection`1.CollectionChanged" /> event with the provided arguments.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // The extra events are only raised while EnableNotification is set. The item handlers
            // are still attached and detached regardless, so they stay in step with the
            // collection.
            if (EnableNotification && CollectionChangedEx != null)
                CollectionChangedEx(this, e);
            if (e.NewItems != null)
            {
                foreach (ItemInfo item in e.NewItems)
                {
                    item.PropertyChanged += OnItemPropertyChanged;
                    item.PropertyChanging += OnItemPropertyChanging;
                }
            }
            if (e.OldItems != null)
            {
                foreach (ItemInfo item in e.OldItems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                    item.PropertyChanging -= OnItemPropertyChanging;
                }
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Updates the index.
        /// </summary>
        private void UpdateIndex()
        {
            // Ids are 1-based.
            for (int i = 0; i < Count; i++)
                this[i].Id = i + 1;
        }

        /// <summary>
        /// Called when [item property changing].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnItemPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (EnableNotification)
                PropertyChanging.RaiseWith(sender, e);
        }

        /// <summary>
        /// Called when [item property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (EnableNotification)
                Modified.RaiseWith(sender, e);
        }

        #endregion Private Methods

        #region Interface IFileBase

        /// <summary>
        /// Sets the default.
        /// </summary>
        public void SetDefault()
        {
            // This appends a default item and does not clear the collection first.
            Add(new ItemInfo());
        }

        #endregion Interface IFileBase
    }
}
