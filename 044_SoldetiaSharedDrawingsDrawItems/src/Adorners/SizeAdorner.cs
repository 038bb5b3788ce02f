/*
 * Draws two dimension lines on an item: its width along a line Gap pixels above it, and its height
 * along a line Gap pixels to its right. The numbers come from the DrawingPropertiesViewModel in
 * the item's Tag when there is one, formatted in its measure unit; otherwise the item's own pixel
 * size is shown.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;

namespace Soldetia.Shared.Drawings.DrawItems.Adorners
{
    /// <summary>
    /// Measure lines beside an item: its width above it and its height to its right, in the
    /// shape's measure unit (view pixels for an item without properties).
    /// </summary>
    public class SizeAdorner : Adorner
    {
        /// <summary>
        /// Distance of the lines from the item; it also sets the length of each end mark and the
        /// space between a vertical line and its text.
        /// </summary>
        protected const double Gap = 6;

        public SizeAdorner(ContentControl item) : base(item)
        {
            Item = item;
            IsHitTestVisible = false;
        }

        protected ContentControl Item { get; }

        protected DrawingPropertiesViewModel Properties => Item.Tag as DrawingPropertiesViewModel;

        protected string Format(double physical, double view)
        {
            var properties = Properties;
            if (properties == null)
            {
                // Without properties the view size is shown with up to two decimals, so 120.456
                // reads 120.46.
                return view.ToString("0.##", CultureInfo.CurrentCulture);
            }

            var text = properties.GetFormatedMeasureUnit(physical).ToString("0.###", CultureInfo.CurrentCulture);
            // The unit's abbreviation is appended only when a measure unit is set.
            return properties.MeasureUnit == null ? text : text + " " + properties.MeasureUnit.Abbreviation;
        }

        protected FormattedText CreateText(string text)
        {
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 11,
                Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }

        /// <summary>
        /// A measure line from a to b with end marks, and the text centred beside it.
        /// </summary>
        protected void DrawMeasure(DrawingContext dc, Point a, Point b, string text, bool vertical)
        {
            var pen = new Pen(Brushes.Black, 1);
            dc.DrawLine(pen, a, b);
            // End marks cross the line, Gap / 2 to each side.
            var mark = vertical ? new Vector(Gap / 2, 0) : new Vector(0, Gap / 2);
            dc.DrawLine(pen, a - mark, a + mark);
            dc.DrawLine(pen, b - mark, b + mark);
            var ft = CreateText(text);
            var middle = new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
            // Vertical text sits Gap to the right of its line, centred on the line's middle.
            // Horizontal text is centred above its line, one pixel clear of it.
            var origin = vertical ? new Point(middle.X + Gap, middle.Y - ft.Height / 2) : new Point(middle.X - ft.Width / 2, middle.Y - ft.Height - 1);
            dc.DrawText(ft, origin);
        }

        protected override void OnRender(DrawingContext dc)
        {
            var w = Item.ActualWidth;
            var h = Item.ActualHeight;
            var properties = Properties;
            // The physical Width and Height of the properties are formatted; the pixel sizes are
            // used only when there are no properties.
            DrawMeasure(dc, new Point(0, -Gap), new Point(w, -Gap), Format(properties?.Width ?? w, w), false);
            DrawMeasure(dc, new Point(w + Gap, 0), new Point(w + Gap, h), Format(properties?.Height ?? h, h), true);
        }
    }
}
