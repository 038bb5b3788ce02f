using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Soldetia.Shared.WPF.Lib.Helpers
{
    /// <summary>
    /// Visual-tree look-ups for drag and drop in items controls.
    /// </summary>
    public static class UIHelpers
    {
        /// <summary>
        /// Height of the band at the top and bottom edge of an element in which a drag scrolls;
        /// never more than a quarter of the element.
        /// </summary>
        private const double ScrollBandHeight = 20.0;

        public enum RelativeVerticalMousePosition
        {
            Top,
            Middle,
            Bottom
        }

        /// <summary>
        /// The item container of <paramref name="itemsControl"/> under <paramref name="point"/>
        /// (relative to the items control), or null when the point is over no item.
        /// </summary>
        public static UIElement GetItemContainerFromPointInItemsControl(this ItemsControl itemsControl, Point point)
        {
            var hit = itemsControl.InputHitTest(point) as DependencyObject;
            if (hit == null)
            {
                return null;
            }

            return ItemsControl.ContainerFromElement(itemsControl, hit) as UIElement;
        }

        /// <summary>
        /// The data item under <paramref name="point"/>, or null when the point is over no item.
        /// </summary>
        public static object GetItemFromPointInItemsControl(this ItemsControl itemsControl, Point point)
        {
            var container = GetItemContainerFromPointInItemsControl(itemsControl, point);
            if (container == null)
            {
                return null;
            }

            var item = itemsControl.ItemContainerGenerator.ItemFromContainer(container);
            return item == DependencyProperty.UnsetValue ? null : item;
        }

        /// <summary>
        /// The first element of type <typeparamref name="T"/> below <paramref name="element"/> in
        /// the visual tree (depth first), or null.
        /// </summary>
        public static T GetVisualDescendent<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
            {
                return null;
            }

            var count = VisualTreeHelper.GetChildrenCount(element);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                var found = child as T ?? GetVisualDescendent<T>(child);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Whether <paramref name="point"/> (relative to <paramref name="element"/>) lies in the band
        /// at the top or bottom edge of the element, or between them.
        /// </summary>
        public static RelativeVerticalMousePosition GetRelativeVerticalMousePosition(FrameworkElement element, Point point)
        {
            var band = Math.Min(ScrollBandHeight, element.ActualHeight / 4);

            if (point.Y < band)
            {
                return RelativeVerticalMousePosition.Top;
            }

            if (point.Y > element.ActualHeight - band)
            {
                return RelativeVerticalMousePosition.Bottom;
            }

            return RelativeVerticalMousePosition.Middle;
        }
    }
}
