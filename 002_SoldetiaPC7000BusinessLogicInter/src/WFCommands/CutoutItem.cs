/*
 * Models a cut-out as a span between two positions, Up and Down, on top of an item's length and
 * tag, and offers inclusive range tests between spans and points. Either bound may be the larger
 * one: each test first works out which bound is lower, so a reversed span behaves like its normal
 * one. Intersect builds on Overlaps and merges the tag collections of both spans into the new
 * item.
 */
using Soldetia.Shared.Common;
using System;
using System.Collections.ObjectModel;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    [Serializable]
    public class CutoutItem : BaseItem
    {
        public double Up { get; set; }
        public double Down { get; set; }

        #region Constructor

        public CutoutItem(double length, double up, double down, CutoutMode cutoutMode, object tag)
            : base(length, tag)
        {
            Up = up;
            Down = down;
            CutoutMode = cutoutMode;
        }

        #endregion //Constructor

        #region Custom Methods

        /// <summary>
        /// Inclusive at both ends. With Up 50 and Down 10, the values 10 and 50 are inside and 9 is
        /// not.
        /// </summary>
        public bool Contains(double value)
        {
            Assert.NotNull("value", value);
            if (this.Up <= this.Down)
            {
                return (this.Up.CompareTo(value) <= 0 && this.Down.CompareTo(value) >= 0);
            }
            else
            {
                return (this.Down.CompareTo(value) <= 0 && this.Up.CompareTo(value) >= 0);
            }
        }
        public bool Contains(CutoutItem value)
        {
            Assert.NotNull("value", value);
            // Example: this span is 10..50 and the other is given as Up 40, Down 20. Then otherLow
            // is 20 and otherHigh is 40; 10 ≤ 20 and 50 ≥ 40, so the result is true.
            var otherLow = Math.Min(value.Up, value.Down);
            var otherHigh = Math.Max(value.Up, value.Down);
            var cmp1 = this.Up.CompareTo(otherLow);
            var cmp2 = this.Down.CompareTo(otherHigh);
            // When this span is reversed, its lower bound is Down; the bounds of the other span
            // are taken as lower and upper whatever its orientation.
            if (this.Up > this.Down)
            {
                cmp1 = Down.CompareTo(otherLow);
                cmp2 = Up.CompareTo(otherHigh);
            }
            return (cmp1 <= 0 && cmp2 >= 0);
        }
        public bool IsContainedBy(CutoutItem value)
        {
            Assert.NotNull("value", value);
            return value.Contains(this);
        }
        public bool Overlaps(CutoutItem value)
        {
            Assert.NotNull("value", value);
            // Checks each end of one span against the other span, so spans that only touch, such
            // as 10..50 and 50..60, count as overlapping.
            return Contains(value.Up) || Contains(value.Down) || value.Contains(this.Up) || value.Contains(this.Down);
        }
        public CutoutItem Intersect(CutoutItem value)
        {
            Assert.NotNull("value", value);
            if (!Overlaps(value))
                return null;

            double up;
            var tags = ConcatItems(value);
            var otherLow = Math.Min(value.Up, value.Down);
            var otherHigh = Math.Max(value.Up, value.Down);
            // Both branches keep the larger lower bound and the smaller upper bound, and the new
            // item always stores the lower one in Up. Example: this Up 10, Down 50 and other Up
            // 80, Down 40 give Up 40, Down 50, with this item's Length and CutoutMode.
            if (this.Up <= this.Down)
            {
                up = (Up.CompareTo(otherLow) > 0) ? this.Up : otherLow;
                return (Down.CompareTo(otherHigh) < 0) ? new CutoutItem(Length, up, Down, CutoutMode, tags) : new CutoutItem(Length, up, otherHigh, CutoutMode, tags);
            }
            else
            {
                up = (Down.CompareTo(otherLow) > 0) ? this.Down : otherLow;
                return (Up.CompareTo(otherHigh) < 0) ? new CutoutItem(Length, up, Up, CutoutMode, tags) : new CutoutItem(Length, up, otherHigh, CutoutMode, tags);
            }
        }

        /// <summary>
        /// Only tags that are Collection&lt;object&gt; contribute; any other tag, or null, adds
        /// nothing. This item's elements come first, and duplicates are kept.
        /// </summary>
        private Collection<object> ConcatItems(CutoutItem value)
        {
            var tags = new Collection<object>();
            var elements1 = Tag as Collection<object>;
            if (elements1 != null)
                foreach (var item in elements1)
                    tags.Add(item);

            var elements2 = value.Tag as Collection<object>;
            if (elements2 != null)
                foreach (var item in elements2)
                    tags.Add(item);

            return tags;
        }

        #endregion //Custom Methods

    }
}
