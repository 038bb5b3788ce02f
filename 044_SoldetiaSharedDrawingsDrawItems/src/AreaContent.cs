/*
 * Draws the area's shape according to its Type: an ellipse filling the bounds, or the base
 * rectangle.
 */
using System.Windows;
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems
{
    /// <summary>
    /// A measured area: a rectangle or an ellipse that shows its size labels.
    /// </summary>
    public abstract class AreaContent : DrawingRectContent
    {
        public enum MType
        {
            Rectangle,
            Ellipse
        }

        public abstract MType Type { get; }

        protected override void RenderShape(DrawingContext dc, Brush fill, Pen pen, Rect bounds)
        {
            if (Type == MType.Ellipse)
            {
                // The ellipse is inscribed in bounds: bounds at (10, 20) sized 100 x 40 give
                // centre (60, 40) and radii 50 and 20.
                dc.DrawEllipse(fill, pen, new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2), bounds.Width / 2, bounds.Height / 2);
            }
            else
            {
                base.RenderShape(dc, fill, pen, bounds);
            }
        }
    }
}
