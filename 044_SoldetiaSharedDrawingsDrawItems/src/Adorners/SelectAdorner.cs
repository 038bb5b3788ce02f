/*
 * Draws a dashed frame around a DrawingItem in the brush of the DrawingPropertiesViewModel held in
 * the item's Tag, and lets clicks pass through to the item.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;

namespace Soldetia.Shared.Drawings.DrawItems.Adorners
{
    /// <summary>
    /// A dashed frame around a selected DrawingItem, in the shape's StrokeSelection brush.
    /// </summary>
    public class SelectAdorner : Adorner
    {
        public SelectAdorner(DrawingItem item) : base(item)
        {
            Item = item;
            IsHitTestVisible = false;
        }

        protected DrawingItem Item { get; }

        protected Pen CreatePen()
        {
            var properties = Item.Tag as DrawingPropertiesViewModel;
            // DodgerBlue is used when Tag holds no properties or their StrokeSelection is null.
            Brush brush = properties?.StrokeSelection ?? Brushes.DodgerBlue;
            return new Pen(brush, 2) { DashStyle = DashStyles.Dash };
        }

        protected override void OnRender(DrawingContext dc)
        {
            // The 2-pixel pen is centred on a rect one pixel outside the item, so the frame covers
            // the two pixels just outside the item's edges.
            dc.DrawRectangle(null, CreatePen(), new Rect(-1, -1, Item.ActualWidth + 2, Item.ActualHeight + 2));
        }
    }
}
