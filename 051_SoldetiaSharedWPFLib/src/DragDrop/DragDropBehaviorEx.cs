/*
 * Limits dragging and dropping to items of ItemType, or to any item when ItemType is null. Removal
 * and insertion go to the DataContext of AssociatedObject through IDragable and IDropable. When
 * the DataContext implements neither interface, nothing is changed.
 */
using System.Windows.Controls;

namespace Soldetia.Shared.WPF.Lib.DragDrop
{
    public class DragDropBehaviorEx : DragDropBehavior
    {

        protected override bool CanDrag(ItemsControl itemsControl, object item)
        {
            // A null ItemType accepts every item. Otherwise the item must be an instance of that
            // type or of a type derived from it.
            return ItemType == null || ItemType.IsInstanceOfType(item);
        }

        protected override bool CanDrop(ItemsControl itemsControl, object item)
        {
            return ItemType == null || ItemType.IsInstanceOfType(item);
        }

        protected override void RemoveItem(ItemsControl itemsControl, object itemToRemove)
        {
            if (itemsControl == null)
            {
                return;
            }

            if (itemToRemove != null)
            {
                // The DataContext of AssociatedObject is used here, not the itemsControl argument.
                var dragSource = AssociatedObject.DataContext as IDragable;
                if (dragSource != null)
                {
                    dragSource.Remove(itemToRemove);
                }
            }


        }

        protected override void AddItem(ItemsControl itemsControl, object item, int insertIndex)
        {
            if (itemsControl == null)
            {
                return;
            }

            var dropTarget = AssociatedObject.DataContext as IDropable;
            if (dropTarget != null)
            {
                // insertIndex is passed to the DataContext unchanged.
                dropTarget.Drop(item, insertIndex);
            }
        }

    }
}
