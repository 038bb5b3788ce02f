using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.WPF.StripProgPage.ViewModel
{
    /// <summary>
    /// What the strip list reports for a changed row: its group's board length and leftover.
    /// </summary>
    public class NotifyItems
    {
        public NotifyItems(double length, double leftOver)
        {
            Length = length;
            LeftOver = leftOver;
        }

        public double Length { get; }

        public double LeftOver { get; }
    }

    /// <summary>
    /// The strip list. Each root row (Absolute, AbsoluteCalculation, AutoMeasure) opens a group;
    /// the enabled Cut rows after it, up to the next root row, are cut from the group's board, each
    /// strip with its length plus the saw kerf (Distance). An Absolute group's board has the length
    /// entered; the length of an AbsoluteCalculation or AutoMeasure group is calculated from its
    /// strips and the trim measures.
    /// </summary>
    public class StripInfoCollection : ObservableCollection<StripInfo>
    {
        /// <summary>
        /// Raised for a changed row while EnableNotification is set; the arguments are a
        /// DataEventArgs&lt;NotifyItems&gt; for the row's group.
        /// </summary>
        public event EventHandler Modified;

        public bool EnableNotification { get; set; }

        /// <summary>
        /// The saw kerf that each strip takes besides its length.
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// The trim cut at the start of a calculated board.
        /// </summary>
        public double TrimMeasureValue { get; set; }

        /// <summary>
        /// The trim left at the end of an AbsoluteCalculation board.
        /// </summary>
        public double TrimMeasureBackValue { get; set; }

        public void EnableAll(bool enable = true)
        {
            foreach (var item in this)
                item.IsEnable = enable;
        }

        public bool IsOnSelected()
        {
            return this.Any(item => item.IsEnable);
        }

        public void CopyFrom(IEnumerable<StripInfo> col)
        {
            Clear();
            foreach (var item in col)
                Add(item);
        }

        /// <summary>
        /// The nearest root row at or above the index; null when there is none.
        /// </summary>
        public StripInfo FindNearestAbsoluteItem(int index)
        {
            if (index < 0 || index >= Count)
                return null;
            for (var i = index; i >= 0; i--)
            {
                if (this[i].IsRootType())
                    return this[i];
            }
            return null;
        }

        public StripInfo FindNearestAbsoluteItem(StripInfo item)
        {
            return FindNearestAbsoluteItem(IndexOf(item));
        }

        /// <summary>
        /// The first root row at or after the index; null when there is none.
        /// </summary>
        public StripInfo GetStartItem(int index)
        {
            for (var i = Math.Max(0, index); i < Count; i++)
            {
                if (this[i].IsRootType())
                    return this[i];
            }
            return null;
        }

        /// <summary>
        /// The first row at or after the index whose type is one of the types; null when there is
        /// none.
        /// </summary>
        public StripInfo FindFirstItemTypeOf(IEnumerable<ItemStripType> types, int index)
        {
            var typeList = types.ToList();
            for (var i = Math.Max(0, index); i < Count; i++)
            {
                if (typeList.Contains(this[i].Type))
                    return this[i];
            }
            return null;
        }

        private IEnumerable<StripInfo> GetGroupItems(StripInfo root)
        {
            for (var i = IndexOf(root) + 1; i < Count && !this[i].IsRootType(); i++)
                yield return this[i];
        }

        private double UsedLength(StripInfo root)
        {
            return GetGroupItems(root).Sum(item => item.UsedLength(Distance));
        }

        /// <summary>
        /// The board length that a calculated group needs: its strips and the trim measures, the
        /// back trim only for AbsoluteCalculation. An Absolute group keeps the length entered.
        /// </summary>
        public double CalculateLength(StripInfo root)
        {
            if (root == null)
                return 0.0;
            switch (root.Type)
            {
                case ItemStripType.AbsoluteCalculation:
                    return TrimMeasureValue + UsedLength(root) + TrimMeasureBackValue;
                case ItemStripType.AutoMeasure:
                    return TrimMeasureValue + UsedLength(root);
                default:
                    return root.Length;
            }
        }

        /// <summary>
        /// What is left of the group's board after its strips, negative when they do not fit; with
        /// withTrimMeasure the trim measures of a calculated group are taken off too.
        /// </summary>
        public double CalculateLeftOver(StripInfo root, bool withTrimMeasure)
        {
            if (root == null)
                return 0.0;
            var leftOver = CalculateLength(root) - UsedLength(root);
            if (withTrimMeasure && root.Type != ItemStripType.Absolute)
                leftOver -= TrimMeasureValue + (root.Type == ItemStripType.AbsoluteCalculation ? TrimMeasureBackValue : 0.0);
            return leftOver;
        }

        /// <summary>
        /// How many more times the rows of the list fit into the leftover of the group's board.
        /// </summary>
        public int CalculateCountOfLeftOvers(IList list, StripInfo root)
        {
            var length = list.Cast<StripInfo>().Sum(item => item.UsedLength(Distance));
            var leftOver = CalculateLeftOver(root, false);
            if (length <= 0 || leftOver <= 0)
                return 0;
            return (int)Math.Floor(leftOver / length);
        }

        /// <summary>
        /// Takes the machine values over and sets the length of the calculated groups: of all of
        /// them when selectedIndex is -1, else of the group of the row at selectedIndex.
        /// </summary>
        public void RecalculateItems(double distance, double trimMeasureValue, double trimMeasureBackValue, int selectedIndex)
        {
            Distance = distance;
            TrimMeasureValue = trimMeasureValue;
            TrimMeasureBackValue = trimMeasureBackValue;
            var roots = selectedIndex == -1
                ? this.Where(item => item.IsRootType()).ToList()
                : new List<StripInfo> { FindNearestAbsoluteItem(selectedIndex) };
            foreach (var root in roots.Where(root => root != null && root.Type != ItemStripType.Absolute))
                root.Length = CalculateLength(root);
        }

        /// <summary>
        /// The saw position after the row at the one-based index: the board length less the strips
        /// of the rows up to it, the position the strip workflow cuts at.
        /// </summary>
        public Point GetChipPointInfoForIndex(int index)
        {
            var root = FindNearestAbsoluteItem(index - 1);
            if (root == null)
                return new Point(0, 0);
            var value = CalculateLength(root);
            for (var i = IndexOf(root) + 1; i < index; i++)
                value -= this[i].UsedLength(Distance);
            return new Point(0, value);
        }

        /// <summary>
        /// Inserts a new Cut row at the index.
        /// </summary>
        public void InsertItem(int index)
        {
            InsertItem(Math.Max(0, Math.Min(index, Count)), new StripInfo(ItemStripType.Cut, 0, 1, true));
        }

        /// <summary>
        /// Inserts count copies of the rows of the list, in list order, in front of firstItem.
        /// </summary>
        public void InsertItems(IList list, StripInfo firstItem, int count)
        {
            var items = GetSortedSelectedItems(list).Select(pair => pair.Value).ToList();
            var index = IndexOf(firstItem);
            if (index < 0)
                return;
            for (var c = 0; c < count; c++)
            {
                foreach (var item in items)
                    InsertItem(index++, item.Clone());
            }
        }

        /// <summary>
        /// Fills the leftover of firstItem's group with copies of the rows of the list.
        /// </summary>
        public void InsertItems(IList list, StripInfo firstItem)
        {
            InsertItems(list, firstItem, CalculateCountOfLeftOvers(list, FindNearestAbsoluteItem(firstItem)));
        }

        public void RemoveItems(IList list)
        {
            for (var i = list.Count - 1; i >= 0; i--)
                Remove((StripInfo)list[i]);
        }

        public void Up(StripInfo item)
        {
            var index = IndexOf(item);
            if (index > 0)
                Move(index, index - 1);
        }

        public void Down(StripInfo item)
        {
            var index = IndexOf(item);
            if (index >= 0 && index < Count - 1)
                Move(index, index + 1);
        }

        public IOrderedEnumerable<KeyValuePair<int, StripInfo>> GetSortedSelectedItems(IList list)
        {
            var selectedItems = new Dictionary<int, StripInfo>();
            foreach (StripInfo item in list)
                selectedItems[IndexOf(item)] = item;
            return selectedItems.OrderBy(pair => pair.Key);
        }

        /// <summary>
        /// The workflow items: every root row, and one CutItem per strip of each enabled Cut row,
        /// each tagged with its row. itemIndex is the position of startItem among them.
        /// </summary>
        public Items ConvertTo(StripInfo startItem, out int itemIndex)
        {
            var items = new Items();
            itemIndex = 0;
            foreach (var info in this)
            {
                if (info == startItem)
                    itemIndex = items.Count;
                switch (info.Type)
                {
                    case ItemStripType.Absolute:
                        items.Add(new AbsoluteItem(info.Length, info));
                        break;
                    case ItemStripType.AbsoluteCalculation:
                        items.Add(new AbsoluteCalculationItem(CalculateLength(info), info));
                        break;
                    case ItemStripType.AutoMeasure:
                        items.Add(new AutoMeasureItem(CalculateLength(info), info));
                        break;
                    case ItemStripType.Cut:
                        if (info.IsEnable)
                        {
                            for (var i = 0; i < info.Count; i++)
                                items.Add(new CutItem(info.Length, info));
                        }
                        break;
                }
            }
            return items;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (e.NewItems != null)
                foreach (StripInfo item in e.NewItems)
                    item.PropertyChanged += OnItemPropertyChanged;
            if (e.OldItems != null)
                foreach (StripInfo item in e.OldItems)
                    item.PropertyChanged -= OnItemPropertyChanged;
        }

        /// <summary>
        /// A changed row recalculates the length of its calculated group before it is reported.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!EnableNotification)
                return;
            var root = FindNearestAbsoluteItem((StripInfo)sender);
            if (root == null)
            {
                Modified.RaiseWith(sender, EventArgs.Empty);
                return;
            }
            if (root.Type != ItemStripType.Absolute)
                root.Length = CalculateLength(root);
            Modified.RaiseWith(sender, new DataEventArgs<NotifyItems>(new NotifyItems(CalculateLength(root), CalculateLeftOver(root, false))));
        }
    }
}
