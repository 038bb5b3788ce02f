using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Soldetia.Shared.WPF.Lib.DragDrop
{
    /// <summary>
    /// Marks where a dragged item will be dropped: a line along the edge of the item under the
    /// pointer, before it (top, or left when horizontal) or after it (bottom, or right).
    /// </summary>
    public class DropAdorner : Adorner, IDisposable
    {
        private readonly AdornerLayer _adornerLayer;
        private readonly bool _isHorizontal;
        private readonly Pen _pen;

        /// <param name="isTopHalf">True when the drop goes before the adorned item.</param>
        /// <param name="isHorizontal">True when items are laid out side by side, so the line is
        /// vertical.</param>
        /// <param name="adornedElement">The item container under the pointer.</param>
        /// <param name="adornerLayer">The layer the adorner is shown in until it is disposed.</param>
        public DropAdorner(bool isTopHalf, bool isHorizontal, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            if (adornerLayer == null)
            {
                throw new ArgumentNullException("adornerLayer");
            }

            IsTopHalf = isTopHalf;
            _isHorizontal = isHorizontal;
            _adornerLayer = adornerLayer;
            _pen = new Pen(SystemColors.HighlightBrush, 2);
            _pen.Freeze();
            // The marker must not take the drag events from the items below it.
            IsHitTestVisible = false;

            _adornerLayer.Add(this);
        }

        /// <summary>
        /// Where the line is drawn; call InvalidateVisual after changing it.
        /// </summary>
        public bool IsTopHalf { get; set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var size = AdornedElement.RenderSize;
            Point start;
            Point end;
            if (_isHorizontal)
            {
                var x = IsTopHalf ? 0 : size.Width;
                start = new Point(x, 0);
                end = new Point(x, size.Height);
            }
            else
            {
                var y = IsTopHalf ? 0 : size.Height;
                start = new Point(0, y);
                end = new Point(size.Width, y);
            }
            drawingContext.DrawLine(_pen, start, end);
        }

        /// <summary>
        /// Removes the marker from its layer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _adornerLayer.Remove(this);
            }
        }
    }
}
