using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;

namespace Soldetia.Shared.Drawings.DrawItems.Thumbs
{
    /// <summary>
    /// Drag handle covering a DrawingItem (its DataContext). Dragging moves the selected items of
    /// a movable item's canvas: through the canvas's DrawingsViewModel, which keeps them inside
    /// the physical area, or directly when the canvas has none.
    /// </summary>
    public class MoveThumb : Thumb
    {
        public MoveThumb()
        {
            DragDelta += OnDragDelta;
        }

        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            var item = DataContext as DrawingItem;
            var canvas = item == null ? null : VisualTreeHelper.GetParent(item) as DrawingsCanvas;
            if (canvas == null || !item.IsMoveable || !item.IsSelected)
            {
                return;
            }

            if (canvas.DataContext is DrawingsViewModel vm)
            {
                vm.MoveSelectedDrawings(new System.Windows.Point(e.HorizontalChange, e.VerticalChange));
            }
            else
            {
                foreach (var selected in canvas.SelectedItems)
                {
                    Canvas.SetLeft(selected, Canvas.GetLeft(selected) + e.HorizontalChange);
                    Canvas.SetTop(selected, Canvas.GetTop(selected) + e.VerticalChange);
                }
            }
            e.Handled = true;
        }
    }
}
