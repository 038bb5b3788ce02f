/*
 * Renders a ruler scale directly in OnRender from its MeasureInfo, stretching PhysicalLength units
 * over the element's length along Orientation. The dependency properties are marked AffectsRender,
 * so replacing any of them redraws the ruler. OnMeasureInfoChanged moves a PropertyChanged
 * subscription onto the current MeasureInfo, so edits inside it redraw too. A private Point helper
 * swaps the axes, so one drawing loop serves both horizontal and vertical rulers.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Soldetia.Shared.Common;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// A scale along its length (Orientation) as MeasureInfo describes it: a long, labelled mark
    /// every Divisor units, shorter marks between them (tenths for Metric, sixteenths for
    /// Imperial), on the side Marks names.
    /// </summary>
    public class Ruler : FrameworkElement
    {
        /// <summary>
        /// Device independent pixels per inch.
        /// </summary>
        private const double DipPerInch = 96.0;

        public static readonly DependencyProperty MeasureInfoProperty =
            DependencyProperty.Register("MeasureInfo", typeof(MeasureInfo), typeof(Ruler),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnMeasureInfoChanged));

        public static readonly DependencyProperty MarksProperty =
            DependencyProperty.Register("Marks", typeof(MarksLocation), typeof(Ruler),
                new FrameworkPropertyMetadata(MarksLocation.Up, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(Ruler),
                new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(Ruler),
                new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public MeasureInfo MeasureInfo
        {
            get { return (MeasureInfo)GetValue(MeasureInfoProperty); }
            set { SetValue(MeasureInfoProperty, value); }
        }

        public MarksLocation Marks
        {
            get { return (MarksLocation)GetValue(MarksProperty); }
            set { SetValue(MarksProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        /// <summary>
        /// Length in the unit of device independent pixels (1/96 inch); Scaled leaves it as it is.
        /// </summary>
        public static double DipToUnit(double dip, Unit unit)
        {
            // For example, 96 dip give 2.54 in Cm and 1 in Inch; any other unit returns the value
            // unchanged.
            switch (unit)
            {
                case Unit.Cm:
                    return dip / DipPerInch * 2.54;
                case Unit.Inch:
                    return dip / DipPerInch;
                default:
                    return dip;
            }
        }

        private static void OnMeasureInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ruler = (Ruler)d;
            // Unsubscribing from the replaced info stops it from redrawing this ruler and from
            // holding a reference to it.
            if (e.OldValue is MeasureInfo oldInfo)
            {
                oldInfo.PropertyChanged -= ruler.OnMeasureInfoPropertyChanged;
            }
            if (e.NewValue is MeasureInfo newInfo)
            {
                newInfo.PropertyChanged += ruler.OnMeasureInfoPropertyChanged;
            }
        }

        private void OnMeasureInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            var info = MeasureInfo;
            var horizontal = Orientation == Orientation.Horizontal;
            var length = horizontal ? ActualWidth : ActualHeight;
            var depth = horizontal ? ActualHeight : ActualWidth;
            // Nothing is drawn without info, with a non-positive physical length or divisor, or
            // before the ruler has a size.
            if (info == null || info.PhysicalLength <= 0 || info.Divisor <= 0 || length <= 0)
            {
                return;
            }

            var pen = new Pen(Foreground, 1);
            // Imperial splits each Divisor into 16 steps; anything else splits it into 10.
            var steps = info.Divides == Division.Imperial ? 16 : 10;
            var step = info.Divisor / steps;
            var scale = length / info.PhysicalLength;
            // The small epsilon keeps floating error from dropping the last mark: 0.3 / 0.1 gives
            // 2.9999999999999996, which floors to 2 without it and to 3 with it. For example,
            // PhysicalLength 100, Divisor 10 and Metric give step 1, count 100 and 101 marks.
            var count = (int)Math.Floor(info.PhysicalLength / step + 1e-9);
            var unit = info.Dimension.GetDescription();
            for (var i = 0; i <= count; i++)
            {
                var value = i * step;
                var pos = value * scale;
                if (info.FlowDirection == FlowDirection.RightToLeft)
                {
                    // Right to left mirrors the scale, so value 0 sits at the far end.
                    pos = length - pos;
                }

                var major = i % steps == 0;
                // Major marks take half the depth, the half-way mark of each division 35 %, and
                // the rest 20 %. For Metric the half-way mark is every fifth step; for Imperial it
                // is every eighth.
                var mark = depth * (major ? 0.5 : i % (steps / 2) == 0 ? 0.35 : 0.2);
                // Up hangs the marks from the top or left edge; any other location raises them
                // from the opposite edge.
                var from = Marks == MarksLocation.Up ? 0 : depth - mark;
                dc.DrawLine(pen, Point(horizontal, pos, from), Point(horizontal, pos, from + mark));

                if (major)
                {
                    // The unit's description follows only the label of the last mark, and only
                    // when that mark is major; Offset shifts the label values, not their
                    // positions.
                    var text = new FormattedText((value + info.Offset).ToString("0.###", CultureInfo.CurrentCulture) + (i == count ? " " + unit : string.Empty),
                        CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 10, Foreground,
                        VisualTreeHelper.GetDpi(this).PixelsPerDip);
                    // Labels are centred on their mark but kept inside the ruler. With length 500
                    // and a 20-pixel label, a mark at 0 puts the label at 0, and a mark at 500
                    // puts it at 480.
                    var along = Math.Min(Math.Max(0, pos - text.Width / 2), Math.Max(0, length - text.Width));
                    // Labels sit just past the tip of their mark: below it for Up, above it
                    // otherwise.
                    var across = Marks == MarksLocation.Up ? mark : depth - mark - text.Height;
                    dc.DrawText(text, Point(horizontal, along, across));
                }
            }
        }

        private static Point Point(bool horizontal, double along, double across)
        {
            // Horizontal rulers use along as x; vertical rulers swap the axes.
            return horizontal ? new Point(along, across) : new Point(across, along);
        }
    }
}
