using Soldetia.Shared.Common;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// One channel of a hardware module with its value and error flag.
    /// </summary>
    /// <typeparam name="T">The type of the channel's value.</typeparam>
    public class HardwareChannelItem<T> : BaseProperty
    {
        private string _description;
        private T _value;
        private bool _error;
        private int _slot;

        /// <summary>
        /// Initializes a new instance of the HardwareChannelItem class.
        /// </summary>
        /// <param name="name">The name of the channel.</param>
        /// <param name="description">The description of the channel.</param>
        /// <param name="value">The start value of the channel.</param>
        /// <param name="tag">The extended information like the owning modul.</param>
        public HardwareChannelItem(string name, string description, T value, object tag = null)
        {
            Name = name;
            _description = description;
            _value = value;
            Tag = tag;
        }

        /// <summary>
        /// Initializes a new instance of the HardwareChannelItem class.
        /// </summary>
        public HardwareChannelItem()
            : this("", "", default(T), null)
        {
        }

        /// <summary>
        /// Gets the name of the channel.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets the description of the channel.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Gets or sets the value of the channel.
        /// </summary>
        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Gets or sets the flag that the channel reports an error.
        /// </summary>
        public bool Error
        {
            get { return _error; }
            set
            {
                _error = value;
                OnPropertyChanged("Error");
            }
        }

        /// <summary>
        /// Gets or sets the extended information like the owning modul.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Gets or sets the slot of the item.
        /// </summary>
        public virtual int Slot
        {
            get { return _slot; }
            set
            {
                _slot = value;
                OnPropertyChanged("Slot");
            }
        }
    }

    /// <summary>
    /// An item of the hardware configuration that has a configuration entry: a location or a
    /// hardware modul. Its value is the status of the item (true = ok).
    /// </summary>
    public class HardwareChannelItem : HardwareChannelItem<bool>
    {
        private readonly HWConfigItem _hwConfigItem = new HWConfigItem();

        /// <summary>
        /// Initializes a new instance of the HardwareChannelItem class.
        /// </summary>
        /// <param name="name">The name of the item.</param>
        /// <param name="description">The description of the item.</param>
        /// <param name="statusOk">Flag indicating if the item is ok and ready to read or write.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public HardwareChannelItem(string name, string description, bool statusOk, object tag = null)
            : base(name, description, statusOk, tag)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareChannelItem class.
        /// </summary>
        public HardwareChannelItem()
            : this("", "", false, null)
        {
        }

        /// <summary>
        /// Gets the configuration entry of the item.
        /// </summary>
        public HWConfigItem HWConfigItem
        {
            get { return _hwConfigItem; }
        }

        /// <summary>
        /// Gets or sets the flag that the item is ok and ready to read or write.
        /// </summary>
        public bool ModulOk
        {
            get { return Value; }
            set
            {
                Value = value;
                OnPropertyChanged("ModulOk");
            }
        }

        /// <summary>
        /// Gets or sets the slot; it is the slot of the configuration entry.
        /// </summary>
        public override int Slot
        {
            get { return _hwConfigItem.Slot; }
            set
            {
                _hwConfigItem.Slot = value;
                OnPropertyChanged("Slot");
            }
        }
    }
}
