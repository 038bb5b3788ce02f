using System;
using System.Windows;
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems
{
    /// <summary>
    /// A rectangle filled with Background and outlined with Stroke. Without child content it shows
    /// its Description in the middle while ShowText is set; while ShowSizer is set (and
    /// ShowSizeAdorner is not) it marks its width along the top (if SizerXVisible) and its height
    /// along the left side, in the shape's measure unit.
    /// </summary>
    public class DrawingRectContent : DrawingBaseContent
    {
        public static readonly DependencyProperty ShowSizeAdornerProperty =
            DependencyProperty.Register("ShowSizeAdorner", typeof(bool), typeof(DrawingRectContent),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Set when the measure decorator shows the sizes beside the item (measure contents), so
        /// the content leaves them out.
        /// </summary>
        public bool ShowSizeAdorner
        {
            get { return (bool)GetValue(ShowSizeAdornerProperty); }
            set { SetValue(ShowSizeAdornerProperty, value); }
        }

        protected override void Render(DrawingContext dc, Rect bounds)
        {
            dc.PushOpacity(Properties.BackgroundOpacity);
            RenderShape(dc, Background, null, bounds);
            dc.Pop();
            var pen = GetPen();
            if (pen != null)
            {
                var half = pen.Thickness / 2;
                RenderShape(dc, null, pen, new Rect(half, half, Math.Max(0, bounds.Width - pen.Thickness), Math.Max(0, bounds.Height - pen.Thickness)));
            }

            if (Content == null && Properties.ShowText && !string.IsNullOrEmpty(Properties.Description))
            {
                DrawText(dc, CreateText(Properties.Description), new Point(bounds.Width / 2, bounds.Height / 2), Properties.TextScaleX);
            }

            if (Properties.ShowSizer && !ShowSizeAdorner)
            {
                RenderSizes(dc, bounds);
            }
        }

        /// <summary>
        /// Draws the outline of the shape; a rectangle here.
        /// </summary>
        protected virtual void RenderShape(DrawingContext dc, Brush fill, Pen pen, Rect bounds)
        {
            dc.DrawRectangle(fill, pen, bounds);
        }

        private void RenderSizes(DrawingContext dc, Rect bounds)
        {
            var size = Properties.GetFormatedMeasureUnit();
            var unit = Properties.MeasureUnit == null ? string.Empty : " " + Properties.MeasureUnit.Abbreviation;
            var offset = Properties.MarginSizerOffset;
            if (Properties.SizerXVisible)
            {
                var ft = CreateText(size.Width.ToString("0.###") + unit);
                DrawText(dc, ft, new Point(bounds.Width / 2, offset + ft.Height / 2), Properties.SizerTextScaleX);
            }

            var fty = CreateText(size.Height.ToString("0.###") + unit);
            dc.PushTransform(new RotateTransform(-90, offset + fty.Height / 2, bounds.Height / 2));
            DrawText(dc, fty, new Point(offset + fty.Height / 2, bounds.Height / 2), Properties.SizerTextScaleX);
            dc.Pop();
        }
    }
}
