using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems.Adorners
{
    /// <summary>
    /// The length of a line item, measured above it.
    /// </summary>
    public class SizeLineAdorner : SizeAdorner
    {
        public SizeLineAdorner(ContentControl item) : base(item)
        {
        }

        protected override void OnRender(DrawingContext dc)
        {
            var w = Item.ActualWidth;
            DrawMeasure(dc, new Point(0, -Gap), new Point(w, -Gap), Format(Properties?.Width ?? w, w), false);
        }
    }
}
