using System.Windows;
using System.Windows.Media;
using Soldetia.Shared.Drawings.DrawItems.Items;

namespace Soldetia.Shared.Drawings.DrawItems
{
    /// <summary>
    /// A line across the middle of its bounds, from left to right, with arrowheads at the ends
    /// that ArrowheadEnd names. The band it lies in is filled with Background, and the Description
    /// stands above the line while ShowText is set.
    /// </summary>
    public class DrawingLineContent : DrawingBaseContent
    {
        protected override void Render(DrawingContext dc, Rect bounds)
        {
            dc.PushOpacity(Properties.BackgroundOpacity);
            dc.DrawRectangle(Background, null, bounds);
            dc.Pop();

            var y = bounds.Height / 2;
            var start = new Point(0, y);
            var end = new Point(bounds.Width, y);
            var pen = GetPen();
            if (pen != null)
            {
                dc.DrawLine(pen, start, end);
                var head = 3 * pen.Thickness + 4;
                if (Properties.ArrowheadEnd.HasFlag(ArrowheadEndEnum.Start))
                {
                    DrawArrowhead(dc, pen, start, head);
                }
                if (Properties.ArrowheadEnd.HasFlag(ArrowheadEndEnum.End))
                {
                    DrawArrowhead(dc, pen, end, -head);
                }
            }

            if (Properties.ShowText && !string.IsNullOrEmpty(Properties.Description))
            {
                var ft = CreateText(Properties.Description);
                DrawText(dc, ft, new Point(bounds.Width / 2, y - ft.Height / 2 - (pen == null ? 0 : pen.Thickness)), Properties.TextScaleX);
            }
        }

        /// <summary>
        /// A filled arrowhead whose tip lies on the point; length is negative for one pointing right.
        /// </summary>
        private static void DrawArrowhead(DrawingContext dc, Pen pen, Point tip, double length)
        {
            var geometry = new StreamGeometry();
            using (var ctx = geometry.Open())
            {
                ctx.BeginFigure(tip, true, true);
                ctx.LineTo(new Point(tip.X + length, tip.Y - length / 2), true, false);
                ctx.LineTo(new Point(tip.X + length, tip.Y + length / 2), true, false);
            }
            geometry.Freeze();
            dc.DrawGeometry(pen.Brush, pen, geometry);
        }
    }
}
