using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using Soldetia.PC7000.Service.Interface.OptimizationComponents;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel
{
    /// <summary>
    /// The rows of one part of a hand-made plan (main plan, length head or cross head), in the
    /// order they are cut: each stripe row is followed by the rects cut from that strip.
    /// </summary>
    public class OptimizeInfoCollection : ObservableCollection<OptimizeInfo>
    {
        #region private member
        private bool _autoLengthSelected;
        #endregion

        #region Public Events

        /// <summary>
        /// Raised when a row's value changes while <see cref="EnableNotification"/> is set.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs> Modified;

        #endregion Public Events

        #region Public Properties

        public bool EnableNotification { get; set; }

        /// <summary>
        /// Auto length for the whole part of the plan: setting it sets IsAutoWidth of every rect row.
        /// </summary>
        public bool AutoLengthSelected
        {
            get { return _autoLengthSelected; }
            set
            {
                _autoLengthSelected = value;
                foreach (OptimizeInfo item in this.Where(item => item.Type == OptimizeItemType.Rect))
                    item.IsAutoWidth = value;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Inserts an empty rect row at the index; the row there moves down by one.
        /// </summary>
        public void InsertItem(int index)
        {
            InsertItem(index, new OptimizeInfo(OptimizeItemType.Rect, 0.0, 0.0, 1, string.Empty, string.Empty));
        }

        /// <summary>
        /// Inserts copies of the items, the whole group <paramref name="count"/> times, after the
        /// group that starts at <paramref name="index"/>.
        /// </summary>
        public void InsertItems(IEnumerable<OptimizeInfo> items, int count, int index)
        {
            List<OptimizeInfo> group = items.ToList();
            int position = Math.Min(index + group.Count, Count);
            for (int i = 0; i < count; i++)
            {
                foreach (OptimizeInfo item in group)
                    InsertItem(position++, item.Copy());
            }
        }

        /// <summary>
        /// Adds copies of the items at the end, the whole group <paramref name="count"/> times.
        /// </summary>
        public void AddItems(IEnumerable<OptimizeInfo> items, int count)
        {
            List<OptimizeInfo> group = items.ToList();
            for (int i = 0; i < count; i++)
            {
                foreach (OptimizeInfo item in group)
                    Add(item.Copy());
            }
        }

        public void RemoveItems(IEnumerable<OptimizeInfo> items)
        {
            // The list is copied first: the items may be the live selection, which shrinks as
            // rows go.
            foreach (OptimizeInfo item in items.ToList())
                Remove(item);
        }

        /// <summary>
        /// Moves the item one row up; the first row and an unknown item stay.
        /// </summary>
        public void Up(OptimizeInfo item)
        {
            int index = IndexOf(item);
            if (index > 0)
                Move(index, index - 1);
        }

        /// <summary>
        /// Moves the item one row down; the last row and an unknown item stay.
        /// </summary>
        public void Down(OptimizeInfo item)
        {
            int index = IndexOf(item);
            if (index >= 0 && index < Count - 1)
                Move(index, index + 1);
        }

        /// <summary>
        /// The items with their row index, lowest index first.
        /// </summary>
        public IOrderedEnumerable<KeyValuePair<int, OptimizeInfo>> GetSortedSelectedItems(IEnumerable<OptimizeInfo> items)
        {
            return items.Select(item => new KeyValuePair<int, OptimizeInfo>(IndexOf(item), item)).OrderBy(pair => pair.Key);
        }

        /// <summary>
        /// Index of the row with the guid, or -1.
        /// </summary>
        public int FindItemIndex(Guid guid)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Guid.Equals(guid))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// The rows from <paramref name="first"/> on as rectangles for the optimization: a stripe
        /// becomes a rectangle of width 0 whose height is the strip width, any other row a part
        /// with its size, number, texts, guid and auto length. <paramref name="number"/> is the
        /// number of the first row.
        /// </summary>
        public RectInfoCollection ConvertTo(OptimizeInfo first, out int number)
        {
            number = first.Number;
            RectInfoCollection rects = new RectInfoCollection();
            for (int i = Math.Max(IndexOf(first), 0); i < Count; i++)
            {
                OptimizeInfo item = this[i];
                double width = item.Type == OptimizeItemType.Stripe ? 0.0 : item.Width;
                rects.Add(new RectInfo(item.Height, width, 0, 0, item.Number, item.Description ?? string.Empty, item.Text1 ?? string.Empty,
                    string.Empty, string.Empty, string.Empty, string.Empty, item.Guid, item.IsAutoWidth));
            }

            return rects;
        }

        /// <summary>
        /// Replaces the rows with the rectangles of one part of the plan: 0 the main plan, 1 the
        /// length head, 2 the cross head. A rectangle of width 0 becomes a stripe row.
        /// </summary>
        public void ConvertFrom(OptimizationInfoData plan, int part)
        {
            RectInfoCollection rects = part == 0 ? plan.HauptplanRects : part == 1 ? plan.LaengskopfRects : plan.QuerkopfRects;
            Clear();
            foreach (Rect rect in rects)
            {
                OptimizeItemType type = rect.Width.Equals(0) ? OptimizeItemType.Stripe : OptimizeItemType.Rect;
                Add(new OptimizeInfo(rect.Guid, type, rect.Width, rect.Height, rect.Count, rect.Description, rect.Text1, rect.AutoLength));
            }

            _autoLengthSelected = this.Any(item => item.Type == OptimizeItemType.Rect)
                && this.Where(item => item.Type == OptimizeItemType.Rect).All(item => item.IsAutoWidth);
        }

        #endregion Public Methods

        #region Protected Methods

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // A moved row stays in the collection and keeps its handler.
            if (e.Action == NotifyCollectionChangedAction.Move)
                return;
            if (e.NewItems != null)
            {
                foreach (OptimizeInfo item in e.NewItems)
                    item.PropertyChanged += OnItemPropertyChanged;
            }
            if (e.OldItems != null)
            {
                foreach (OptimizeInfo item in e.OldItems)
                    item.PropertyChanged -= OnItemPropertyChanged;
            }
        }

        protected override void ClearItems()
        {
            // Reset carries no old items, so the handlers are taken off here.
            foreach (OptimizeInfo item in this)
                item.PropertyChanged -= OnItemPropertyChanged;
            base.ClearItems();
        }

        #endregion Protected Methods

        #region Private Methods

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (EnableNotification)
                Modified.RaiseWith(sender, e);
        }

        #endregion Private Methods
    }
}
