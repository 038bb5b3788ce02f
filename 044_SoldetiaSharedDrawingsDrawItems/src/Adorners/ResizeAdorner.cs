/*
 * Puts four square Thumbs on the corners of a DrawingItem and turns each thumb's drag deltas into
 * a new size and canvas position for the item. The thumbs live in a VisualCollection exposed
 * through VisualChildrenCount and GetVisualChild, so WPF renders them and routes mouse input to
 * them. A parallel list keeps each thumb's alignment for ArrangeOverride. Resize reads the item's
 * ActualWidth and ActualHeight and writes Width, Height and the canvas Left and Top, so the item
 * needs Left and Top set on its Canvas.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems.Adorners
{
    /// <summary>
    /// Handles at the four corners of a DrawingItem; dragging one resizes the item on the canvas
    /// (at least one pixel each way), keeping the opposite corner in place. The item's bindings
    /// carry the new size and position back into its properties.
    /// </summary>
    public class ResizeAdorner : Adorner
    {
        /// <summary>
        /// Side of a handle in pixels; handles are centred on their anchor point, so half of each
        /// sticks out of the item.
        /// </summary>
        private const double HandleSize = 8;
        private readonly VisualCollection _visuals;
        /// <summary>
        /// Each thumb with its anchor, walked by ArrangeOverride in the order the handles were
        /// added.
        /// </summary>
        private readonly List<Tuple<Thumb, HorizontalAlignment, VerticalAlignment>> _handles =
            new List<Tuple<Thumb, HorizontalAlignment, VerticalAlignment>>();

        public ResizeAdorner(DrawingItem item) : base(item)
        {
            Item = item;
            _visuals = new VisualCollection(this);
            AddResizeHandle(HorizontalAlignment.Left, VerticalAlignment.Top);
            AddResizeHandle(HorizontalAlignment.Right, VerticalAlignment.Top);
            AddResizeHandle(HorizontalAlignment.Left, VerticalAlignment.Bottom);
            AddResizeHandle(HorizontalAlignment.Right, VerticalAlignment.Bottom);
        }

        protected DrawingItem Item { get; }

        protected override int VisualChildrenCount => _visuals.Count;

        protected override Visual GetVisualChild(int index) => _visuals[index];

        /// <summary>
        /// Adds a handle; align says where it sits (Stretch: in the middle of that side).
        /// </summary>
        protected Thumb AddHandle(HorizontalAlignment horizontal, VerticalAlignment vertical, Cursor cursor)
        {
            var thumb = new Thumb { Width = HandleSize, Height = HandleSize, Cursor = cursor, Background = Brushes.White, BorderBrush = Brushes.Black };
            _visuals.Add(thumb);
            _handles.Add(Tuple.Create(thumb, horizontal, vertical));
            return thumb;
        }

        protected void AddResizeHandle(HorizontalAlignment horizontal, VerticalAlignment vertical)
        {
            // Stretch on a side means a mid-edge handle and gets a one-axis cursor. Of the
            // corners, top-left and bottom-right share the NWSE cursor and the other two get NESW.
            var cursor = horizontal == HorizontalAlignment.Stretch ? Cursors.SizeNS
                : vertical == VerticalAlignment.Stretch ? Cursors.SizeWE
                : (horizontal == HorizontalAlignment.Left) == (vertical == VerticalAlignment.Top) ? Cursors.SizeNWSE : Cursors.SizeNESW;
            // The closure keeps this handle's alignment, so one Resize method serves every handle.
            AddHandle(horizontal, vertical, cursor).DragDelta += (s, e) => Resize(horizontal, vertical, e.HorizontalChange, e.VerticalChange);
        }

        private void Resize(HorizontalAlignment horizontal, VerticalAlignment vertical, double dx, double dy)
        {
            if (horizontal == HorizontalAlignment.Left)
            {
                // Dragging the left edge by dx changes the width by -dx and moves Left by the same
                // amount, so the right edge stays put. With width 100 and dx 30, the width becomes
                // 70 and Left moves 30; with dx 150 the width clamps to 1 and Left moves 99.
                var width = Math.Max(1, Item.ActualWidth - dx);
                Canvas.SetLeft(Item, Canvas.GetLeft(Item) + Item.ActualWidth - width);
                Item.Width = width;
            }
            else if (horizontal == HorizontalAlignment.Right)
            {
                // At the right edge only the width changes, to at least one pixel; width 100 and
                // dx -20 give 80.
                Item.Width = Math.Max(1, Item.ActualWidth + dx);
            }

            if (vertical == VerticalAlignment.Top)
            {
                // The top edge follows the same rule: the bottom stays fixed and the height never
                // falls below one pixel.
                var height = Math.Max(1, Item.ActualHeight - dy);
                Canvas.SetTop(Item, Canvas.GetTop(Item) + Item.ActualHeight - height);
                Item.Height = height;
            }
            else if (vertical == VerticalAlignment.Bottom)
            {
                Item.Height = Math.Max(1, Item.ActualHeight + dy);
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (var handle in _handles)
            {
                // Each handle keeps its fixed size whatever the item's size; only its position
                // follows finalSize.
                handle.Item1.Arrange(new Rect(Position(handle.Item2, handle.Item3, finalSize), new Size(HandleSize, HandleSize)));
            }
            return finalSize;
        }

        /// <summary>
        /// Top left corner of a handle; a handle aligned Top with Stretch sideways sits above the
        /// item (the rotate handle).
        /// </summary>
        private static Point Position(HorizontalAlignment horizontal, VerticalAlignment vertical, Size size)
        {
            // Left and Right pick an edge; any other alignment takes the middle.
            var x = horizontal == HorizontalAlignment.Left ? 0 : horizontal == HorizontalAlignment.Right ? size.Width : size.Width / 2;
            var y = vertical == VerticalAlignment.Top ? 0 : vertical == VerticalAlignment.Bottom ? size.Height : size.Height / 2;
            // A Center handle is lifted three handle sizes above its anchor, for example 24 pixels
            // above the top edge when it is aligned Top.
            if (horizontal == HorizontalAlignment.Center)
            {
                y -= 3 * HandleSize;
            }
            // Shifting by half a handle centres it on its anchor: on a 100 x 50 item the bottom
            // right handle spans 96 to 104 across and 46 to 54 down.
            return new Point(x - HandleSize / 2, y - HandleSize / 2);
        }
    }
}
