/*
 * Event data carrying a property name and an ItemType.
 */
using System;

namespace Soldetia.Shared.Drawings.DrawItems.ViewModel
{
    public class DrawingPropertiesChangedEventArgs : EventArgs
    {
        public string PropertyName { get; set; }

        public ItemType Type { get; set; }

    }

}
