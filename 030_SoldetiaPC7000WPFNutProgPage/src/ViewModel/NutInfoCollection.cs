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

namespace Soldetia.PC7000.WPF.NutProgPage.ViewModel
{
    /// <summary>
    /// The rabbet list. Each root row (Absolute, AbsoluteNoCut) opens a board; the enabled rows
    /// after it use up the board from its far end, a Cut with its length plus the saw kerf
    /// (Distance), the other rows with their length.
    /// </summary>
    public class NutInfoCollection : ObservableCollection<NutInfo>
    {
        /// <summary>
        /// Raised for a changed row while EnableNotification is set; the arguments are a
        /// DataEventArgs&lt;double&gt; with the leftover of the row's board.
        /// </summary>
        public event EventHandler Modified;

        public bool EnableNotification { get; set; }

        /// <summary>
        /// The saw kerf that a Cut row takes besides its length.
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// The thickness of the board.
        /// </summary>
        public double Depth { get; set; }

        /// <summary>
        /// The length shown when no board is found for a row.
        /// </summary>
        public double Length { get; set; }

        public void EnableAll(bool enable = true)
        {
            foreach (var item in this)
                item.IsEnable = enable;
        }

        public bool IsOnSelected()
        {
            return this.Any(item => item.IsEnable);
        }

        public void CopyFrom(IEnumerable<NutInfo> col)
        {
            Clear();
            foreach (var item in col)
                Add(item);
        }

        /// <summary>
        /// The nearest root row at or above the index; null when there is none.
        /// </summary>
        public NutInfo FindNearestAbsoluteItem(int index)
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

        public NutInfo FindNearestAbsoluteItem(NutInfo item)
        {
            return FindNearestAbsoluteItem(IndexOf(item));
        }

        /// <summary>
        /// The board length of the row's board, or Length when the row has none.
        /// </summary>
        public double FindNearestAbsoluteValue(NutInfo item)
        {
            var root = FindNearestAbsoluteItem(item);
            return root != null ? root.Length : Length;
        }

        /// <summary>
        /// The rows of the board that the root row opens, without the root row.
        /// </summary>
        private IEnumerable<NutInfo> GetBoardItems(NutInfo root)
        {
            for (var i = IndexOf(root) + 1; i < Count && !this[i].IsRootType(); i++)
                yield return this[i];
        }

        /// <summary>
        /// What is left of the root row's board after its enabled rows; negative when they do not
        /// fit.
        /// </summary>
        public double CalculateLeftOver(NutInfo root)
        {
            if (root == null)
                return 0.0;
            return root.Length - GetBoardItems(root).Where(item => item.IsEnable).Sum(item => item.UsedLength(Distance));
        }

        /// <summary>
        /// How many more times the enabled rows of the list fit into the leftover of the board.
        /// </summary>
        public int CalculateCountOfLeftOvers(IList list, NutInfo root)
        {
            var length = list.Cast<NutInfo>().Where(item => item.IsEnable).Sum(item => item.UsedLength(Distance));
            var leftOver = CalculateLeftOver(root);
            if (length <= 0 || leftOver <= 0)
                return 0;
            return (int)Math.Floor(leftOver / length);
        }

        /// <summary>
        /// The saw position after the row at the one-based index: the board length less what the
        /// rows up to it use, the same position the rabbet workflow moves to.
        /// </summary>
        public Point GetChipPointInfoForIndex(int index)
        {
            var root = FindNearestAbsoluteItem(index - 1);
            if (root == null)
                return new Point(0, 0);
            var value = root.Length;
            for (var i = IndexOf(root) + 1; i < index; i++)
            {
                if (this[i].IsEnable)
                    value -= this[i].UsedLength(Distance);
            }
            return new Point(value, 0);
        }

        /// <summary>
        /// Inserts a new Distance row at the index.
        /// </summary>
        public void InsertItem(int index)
        {
            InsertItem(Math.Max(0, Math.Min(index, Count)), new NutInfo(ItemRabbetType.Distance, 0.5, 0.0, true));
        }

        /// <summary>
        /// Inserts count copies of the rows of the list, in list order, in front of firstItem.
        /// </summary>
        public void InsertItems(IList list, NutInfo firstItem, int count)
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
        /// Fills the leftover of firstItem's board with copies of the rows of the list.
        /// </summary>
        public void InsertItems(IList list, NutInfo firstItem)
        {
            InsertItems(list, firstItem, CalculateCountOfLeftOvers(list, FindNearestAbsoluteItem(firstItem)));
        }

        public void RemoveItems(IList list)
        {
            for (var i = list.Count - 1; i >= 0; i--)
                Remove((NutInfo)list[i]);
        }

        public void Up(NutInfo item)
        {
            var index = IndexOf(item);
            if (index > 0)
                Move(index, index - 1);
        }

        public void Down(NutInfo item)
        {
            var index = IndexOf(item);
            if (index >= 0 && index < Count - 1)
                Move(index, index + 1);
        }

        /// <summary>
        /// The rows of the list keyed and sorted by their index in this collection.
        /// </summary>
        public IOrderedEnumerable<KeyValuePair<int, NutInfo>> GetSortedSelectedItems(IList list)
        {
            var selectedItems = new Dictionary<int, NutInfo>();
            foreach (NutInfo item in list)
                selectedItems[IndexOf(item)] = item;
            return selectedItems.OrderBy(pair => pair.Key);
        }

        /// <summary>
        /// The workflow items of the enabled rows, each tagged with its row; root rows are always
        /// taken. itemIndex is the position of startItem among them.
        /// </summary>
        public Items ConvertTo(NutInfo startItem, out int itemIndex)
        {
            var items = new Items();
            itemIndex = 0;
            foreach (var info in this)
            {
                if (!info.IsEnable && !info.IsRootType())
                    continue;
                if (info == startItem)
                    itemIndex = items.Count;
                switch (info.Type)
                {
                    case ItemRabbetType.Absolute:
                        items.Add(new AbsoluteItem(info.Length, info));
                        break;
                    case ItemRabbetType.AbsoluteNoCut:
                        items.Add(new AbsoluteNoCutItem(info.Length, info));
                        break;
                    case ItemRabbetType.Distance:
                        items.Add(new DistanceItem(info.Length, info));
                        break;
                    case ItemRabbetType.Cut:
                        items.Add(new CutItem(info.Length, info));
                        break;
                    case ItemRabbetType.Rabbet:
                        items.Add(new RabbetItem(info.Length, info.Depth, info));
                        break;
                }
            }
            return items;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (e.NewItems != null)
                foreach (NutInfo item in e.NewItems)
                    item.PropertyChanged += OnItemPropertyChanged;
            if (e.OldItems != null)
                foreach (NutInfo item in e.OldItems)
                    item.PropertyChanged -= OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (EnableNotification)
                Modified.RaiseWith(sender, new DataEventArgs<double>(CalculateLeftOver(FindNearestAbsoluteItem((NutInfo)sender))));
        }
    }
}
