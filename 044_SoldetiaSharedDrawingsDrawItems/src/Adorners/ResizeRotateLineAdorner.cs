using System.Windows;
using System.Windows.Input;

namespace Soldetia.Shared.Drawings.DrawItems.Adorners
{
    /// <summary>
    /// Handles at both ends of a line item, which lengthen or shorten it, and the rotate handle.
    /// </summary>
    public class ResizeRotateLineAdorner : ResizeRotateAdorner
    {
        public ResizeRotateLineAdorner(DrawingItem item) : base(item)
        {
            AddResizeHandle(HorizontalAlignment.Left, VerticalAlignment.Stretch);
            AddResizeHandle(HorizontalAlignment.Right, VerticalAlignment.Stretch);
        }
    }
}
