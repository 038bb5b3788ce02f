using System;
using System.Linq;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The modul which represents a location within the node.
    /// </summary>
    public class LocationModul : HardwareChannelItem
    {
        private HardwareModuls _items;
        private string _imagePath;
        private bool _enableExtDescription;

        /// <summary>
        /// The list is created on first access, so Items is never null, even after the
        /// parameterless constructor.
        /// </summary>
        public HardwareModuls Items
        {
            get { return _items ?? (_items = new HardwareModuls()); }
        }

        /// <summary>
        /// Initializes a new instance of the LocationModul class.
        /// </summary>
        /// <param name="name">The name of the location modul.</param>
        /// <param name="description">The description of the location modul.</param>
        /// <param name="statusOk">Flag indicating if the location modul is ok and ready to read or write.</param>
        /// <param name="imagePath">The path to an image symbolizing the location modul.</param>
        /// <param name="tag">The extended information like the <see cref="NcReduxStation"/> class.</param>
        public LocationModul(string name, string description, bool statusOk, string imagePath, object tag = null)
            : base(name, description, statusOk, tag)
        {
            this._imagePath = imagePath;
            // ImagePath is assigned to the field here, so no change notice is raised during
            // construction.
            this._enableExtDescription = true;
        }

        /// <summary>
        /// Initializes a new instance of the LocationModul class.
        /// </summary>
        public LocationModul() : base("", "", false, null)
        {
        }

        /// <summary>
        /// Gets or sets the image URI source to the location modul.
        /// </summary>
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }

            set
            {
                _imagePath = value;
                this.OnPropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Gets or sets ExtDescription-Flag.
        /// </summary>
        public bool EnableExtDescription
        {
            get
            {
                return _enableExtDescription;
            }

            set
            {
                _enableExtDescription = value;
                this.OnPropertyChanged("EnableExtDescription");
            }
        }

        /// <summary>
        /// Inserts a <see cref="HardwareChannelItem"/> at the end.
        /// </summary>
        /// <param name="item">The <see cref="HardwareChannelItem"/> which should be inserted.</param>
        public void AddItem(HardwareChannelItem item)
        {
            // Every added item gets this location as its Tag, which overwrites any tag it came
            // with.
            item.Tag = this;
            Items.AddItem(item);
        }

        /// <summary>
        /// Inserts a <see cref="HardwareChannelItem"/> at the given index within the items of the location modul.
        /// </summary>
        /// <param name="item">The <see cref="HardwareChannelItem"/> which should be inserted.</param>
        /// <param name="index">The index within the location modul in which the hardware channel item should be inserted in.</param>
        public void InsertItem(HardwareChannelItem item, int index)
        {
            item.Tag = this;

            // Out-of-range indexes, including negative ones, append instead of throwing. In that
            // case the slots are not recalculated.
            if (index >= Items.Count || index < 0)
                Items.AddItem(item);
            else
            {
                Items.Insert(index, item);
                // Inserting shifts the later items, so their Slot is renumbered to match their new
                // list index.
                RecalculateSlots(index);
            }
        }

        /// <summary>
        /// Gets the <see cref="HardwareChannelItem"/> at the given index.
        /// </summary>
        /// <param name="index">The index from which the <see cref="HardwareChannelItem"/> should be returned from.</param>
        /// <returns>The <see cref="HardwareChannelItem"/> found at the given index.</returns>
        public HardwareChannelItem GetItem(int index)
        {
            HardwareChannelItem ret = null;
            if (index >= 0 && index < Items.Count) ret = Items[index];
            return ret;
        }

        /// <summary>
        /// Removes a given <see cref="HardwareChannelItem"/> from the list of items within the location modul.
        /// </summary>
        /// <param name="item">The <see cref="HardwareChannelItem"/> which should be removed.</param>
        public void RemoveItem(HardwareChannelItem item)
        {
            int index = Items.IndexOf(item);
            // An item that is not found gives -1, which the range check below ignores, so nothing
            // happens.
            RemoveItem(index);
        }

        /// <summary>
        /// Removes a <see cref="HardwareChannelItem"/> from a given index within the items of the location modul.
        /// </summary>
        /// <param name="index">The index from which the <see cref="HardwareChannelItem"/> should be removed.</param>
        public void RemoveItem(int index)
        {
            if (index >= 0 && index < Items.Count)
            {
                Items.RemoveAt(index);
                // The items after the removed one move down by one, so their slots are renumbered
                // from that index on.
                RecalculateSlots(index);
            }
        }

        /// <summary>
        /// Removes all <see cref="HardwareChannelItem"/> from the location modul.
        /// </summary>
        public void RemoveAll()
        {
            Items.Clear();
        }

        /// <summary>
        /// Moves a <see cref="HardwareChannelItem"/> to the left within the list of available items.
        /// </summary>
        /// <param name="item">The <see cref="HardwareChannelItem"/> which should be moved.</param>
        public void Left(HardwareChannelItem item)
        {
            int index = Items.IndexOf(item);
            // An item that is absent (-1) or already first is left unchanged.
            if (index > 0)
            {
                int left = index - 1;
                var prev = Items[left];

                // The neighbour and the item swap both their list position and their Slot, which
                // keeps Slot equal to the list index.
                prev.Slot = index;
                Items[index] = prev;

                Items[left] = item;
                item.Slot = left;
            }
        }

        /// <summary>
        /// Moves a <see cref="HardwareChannelItem"/> to the right within the list of available items.
        /// </summary>
        /// <param name="item">The <see cref="HardwareChannelItem"/> which should be moved.</param>
        public void Right(HardwareChannelItem item)
        {
            int index = Items.IndexOf(item);
            // The last item and an absent item (index -1) are left where they are.
            if (index >= 0 && index < Items.Count - 1)
            {
                int right = index + 1;
                var post = Items[right];

                // The swap keeps Slot equal to the list index for both entries.
                post.Slot = index;
                Items[index] = post;

                Items[right] = item;
                item.Slot = right;
            }
        }

        /// <summary>
        /// Recalculates the slots of the items after makeing a change within the list of the available items.
        /// </summary>
        /// <param name="index">The index from which the slots should be recalculated from.</param>
        public void RecalculateSlots(int index = 0)
        {
            // This is only correct if every item before the given index already has Slot equal to
            // its index.
            for (int i = index; i < Items.Count; i++)
                Items[i].Slot = i;
        }
    }
}
