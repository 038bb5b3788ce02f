using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems.Adorners
{
    /// <summary>
    /// The corner handles of ResizeAdorner and a handle above the item that turns it about its
    /// centre; the angle goes into the item's RotateTransform, which is bound to its properties.
    /// </summary>
    public class ResizeRotateAdorner : ResizeAdorner
    {
        public ResizeRotateAdorner(DrawingItem item) : base(item)
        {
            var rotate = AddHandle(HorizontalAlignment.Center, VerticalAlignment.Top, Cursors.Hand);
            rotate.DragDelta += OnRotate;
        }

        private void OnRotate(object sender, DragDeltaEventArgs e)
        {
            var transform = Item.RenderTransform as RotateTransform;
            var parent = VisualTreeHelper.GetParent(Item) as UIElement;
            if (transform == null || parent == null)
            {
                return;
            }

            var center = Item.TranslatePoint(new Point(Item.ActualWidth * Item.RenderTransformOrigin.X, Item.ActualHeight * Item.RenderTransformOrigin.Y), parent);
            var mouse = Mouse.GetPosition(parent);
            transform.Angle = Math.Atan2(mouse.Y - center.Y, mouse.X - center.X) * 180 / Math.PI + 90;
        }
    }
}
