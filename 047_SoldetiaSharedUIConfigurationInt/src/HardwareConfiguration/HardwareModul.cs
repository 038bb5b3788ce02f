using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// A hardware modul with its channels.
    /// </summary>
    /// <typeparam name="T">The type of the channels.</typeparam>
    /// <typeparam name="T2">The type of the channel values.</typeparam>
    public class HardwareModul<T, T2> : HardwareChannelItem where T : HardwareChannelItem<T2>, new()
    {
        private readonly ObservableCollection<T> _items = new ObservableCollection<T>();
        private string _imagePath;

        /// <summary>
        /// Initializes a new instance of the HardwareModul class.
        /// </summary>
        /// <param name="name">The name of the hardware modul.</param>
        /// <param name="description">The description of the hardware modul.</param>
        /// <param name="statusOk">Flag indicating if the hardware modul is ok and ready to read or write.</param>
        /// <param name="imagePath">The path to an image symbolizing the hardware modul.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public HardwareModul(string name, string description, bool statusOk, string imagePath, object tag)
            : base(name, description, statusOk, tag)
        {
            _imagePath = imagePath;
        }

        /// <summary>
        /// Gets the channels of the hardware modul.
        /// </summary>
        public IList<T> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets the channel at the given index.
        /// </summary>
        public T this[int index]
        {
            get { return _items[index]; }
        }

        /// <summary>
        /// Gets the configuration entry of the hardware modul.
        /// </summary>
        public HWConfigItem ConfigItem
        {
            get { return HWConfigItem; }
        }

        /// <summary>
        /// Gets or sets the image URI source to the hardware modul.
        /// </summary>
        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                _imagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Gets or sets the slot; a new slot renames the channels after it.
        /// </summary>
        public override int Slot
        {
            get { return base.Slot; }
            set
            {
                base.Slot = value;
                ChangeDescription(value);
            }
        }

        /// <summary>
        /// Inserts a channel at the end.
        /// </summary>
        public void AddItem(T item)
        {
            _items.Add(item);
        }

        /// <summary>
        /// Gets the channel at the given index, or null outside the channels.
        /// </summary>
        public T GetItem(int index)
        {
            return index >= 0 && index < _items.Count ? _items[index] : null;
        }

        /// <summary>
        /// Renames the channels for the given slot; moduls whose channel names hold the slot
        /// override it.
        /// </summary>
        protected virtual void ChangeDescription(int slot)
        {
        }
    }

    /// <summary>
    /// The hardware items of a <see cref="LocationModul"/>.
    /// </summary>
    public class HardwareModuls : ObservableCollection<HardwareChannelItem>
    {
        /// <summary>
        /// Inserts an item at the end.
        /// </summary>
        public void AddItem(HardwareChannelItem item)
        {
            Add(item);
        }
    }
}
