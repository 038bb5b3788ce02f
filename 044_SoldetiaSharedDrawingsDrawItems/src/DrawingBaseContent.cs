using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;

namespace Soldetia.Shared.Drawings.DrawItems
{
    /// <summary>
    /// Base of the contents a DrawingItem shows. SetBinding hands it the shape's properties: the
    /// content draws itself from them and redraws on every change. Background is bound, so
    /// DrawingItem can animate the content's background brush.
    /// </summary>
    public abstract class DrawingBaseContent : ContentControl
    {
        private DrawingPropertiesViewModel _properties;

        /// <summary>
        /// The shape's properties; null until SetBinding.
        /// </summary>
        public DrawingPropertiesViewModel Properties
        {
            get { return _properties; }
        }

        public virtual void SetBinding(DrawingPropertiesViewModel dpvm, Binding fovBinding)
        {
            if (_properties != null)
            {
                _properties.PropertyChanged -= OnPropertiesChanged;
            }

            _properties = dpvm;
            _properties.PropertyChanged += OnPropertiesChanged;
            SetBinding(BackgroundProperty, new Binding("Background") { Source = dpvm, Mode = BindingMode.OneWay });
            InvalidateVisual();
        }

        private void OnPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// The outline brush: StrokeSelection while selected, Stroke otherwise.
        /// </summary>
        protected Pen GetPen()
        {
            var brush = _properties.IsSelected && _properties.StrokeSelection != null ? _properties.StrokeSelection : _properties.Stroke;
            return brush == null || _properties.StrokeThickness <= 0 ? null : new Pen(brush, _properties.StrokeThickness);
        }

        /// <summary>
        /// Text in the shape's text font and brush.
        /// </summary>
        protected FormattedText CreateText(string text)
        {
            var typeface = new Typeface(_properties.TextFontFamily ?? new FontFamily("Segoe UI"), _properties.TextFontStyle,
                _properties.TextFontWeight, _properties.TextFontStretch);
            var ft = new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface,
                _properties.TextFontSize > 0 ? _properties.TextFontSize : 12d, _properties.TextBrush ?? Brushes.Black,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
            if (_properties.TextDecorations != null)
            {
                ft.SetTextDecorations(_properties.TextDecorations);
            }
            return ft;
        }

        /// <summary>
        /// Draws the text centred on the point over the text background, mirrored by scaleX (-1
        /// undoes a mirrored canvas).
        /// </summary>
        protected void DrawText(DrawingContext dc, FormattedText ft, Point center, double scaleX)
        {
            var origin = new Point(center.X - ft.Width / 2, center.Y - ft.Height / 2);
            dc.PushTransform(new ScaleTransform(scaleX == 0 ? 1 : scaleX, 1, center.X, center.Y));
            if (_properties.TextBackground != null)
            {
                dc.PushOpacity(_properties.TextBackgroundOpacity);
                dc.DrawRectangle(_properties.TextBackground, null, new Rect(origin, new Size(ft.Width, ft.Height)));
                dc.Pop();
            }
            dc.DrawText(ft, origin);
            dc.Pop();
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            if (_properties != null && _properties.Visible)
            {
                Render(dc, new Rect(0, 0, ActualWidth, ActualHeight));
            }
        }

        /// <summary>
        /// Draws the shape into the given bounds.
        /// </summary>
        protected abstract void Render(DrawingContext dc, Rect bounds);
    }
}
