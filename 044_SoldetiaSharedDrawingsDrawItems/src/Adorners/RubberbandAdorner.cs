/*
 * Tracks a left-button drag over a DrawingsCanvas. Each move with the button down captures the
 * mouse, stores the end point, selects the canvas items again and redraws the dashed band from the
 * fixed start point. Releasing the button removes the adorner from the canvas's adorner layer, so
 * each drag needs a new instance.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems.Adorners
{
    /// <summary>
    /// The selection frame drawn while the mouse is dragged over a DrawingsCanvas from the start
    /// point. On release every selectable DrawingItem inside the frame is selected and the adorner
    /// removes itself.
    /// </summary>
    public class RubberbandAdorner : Adorner
    {
        private readonly DrawingsCanvas _canvas;
        /// <summary>
        /// While either point is null, no band is drawn and nothing is selected.
        /// </summary>
        private readonly Point? _startPoint;
        private Point? _endPoint;

        public RubberbandAdorner(DrawingsCanvas canvas, Point? dragStartPoint) : base(canvas)
        {
            _canvas = canvas;
            _startPoint = dragStartPoint;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Capture keeps the moves coming even when the pointer leaves the canvas.
                if (!IsMouseCaptured)
                {
                    CaptureMouse();
                }
                _endPoint = e.GetPosition(this);
                SelectItems();
                InvalidateVisual();
            }
            else if (IsMouseCaptured)
            {
                // The button was released without a mouse up reaching this adorner; capture is
                // dropped, but the adorner stays until the next mouse up.
                ReleaseMouseCapture();
            }
            // Marking the event handled stops the canvas from treating the drag itself.
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }

            AdornerLayer.GetAdornerLayer(_canvas)?.Remove(this);
            e.Handled = true;
        }

        private void SelectItems()
        {
            if (!_startPoint.HasValue || !_endPoint.HasValue)
            {
                return;
            }

            // A Rect built from two points orders them, so a drag in any direction gives a valid
            // band.
            var band = new Rect(_startPoint.Value, _endPoint.Value);
            foreach (var item in _canvas.Children.OfType<DrawingItem>().Where(i => i.IsSelectable))
            {
                var bounds = new Rect(Canvas.GetLeft(item), Canvas.GetTop(item), item.ActualWidth, item.ActualHeight);
                // Only items wholly inside the band are selected. Every other selectable item is
                // deselected on each move, including items selected before the drag.
                item.IsSelected = band.Contains(bounds);
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // A transparent background keeps the mouse events coming to this adorner.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            if (_startPoint.HasValue && _endPoint.HasValue)
            {
                dc.DrawRectangle(null, new Pen(Brushes.LightSlateGray, 1) { DashStyle = DashStyles.Dash }, new Rect(_startPoint.Value, _endPoint.Value));
            }
        }
    }
}
