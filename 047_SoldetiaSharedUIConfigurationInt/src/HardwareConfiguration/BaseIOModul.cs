using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// Base class for the digital I/O moduls: channel i is bit i of <see cref="CurrentValue"/>.
    /// </summary>
    public class BaseIOModul : BaseModul<HardwareChannelItem<bool>, bool>
    {
        /// <summary>
        /// Initializes a new instance of the BaseIOModul class.
        /// </summary>
        /// <param name="name">The name of the hardware modul.</param>
        /// <param name="description">The description of the hardware modul.</param>
        /// <param name="statusOk">Flag indicating if the hardware modul is ok and ready to read or write.</param>
        /// <param name="count">The number of channels the hardware modul has (at most 16).</param>
        /// <param name="imagePath">The path to an image symbolizing the hardware modul.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public BaseIOModul(string name, string description, bool statusOk, int count, string imagePath, object tag = null)
            : base(name, description, statusOk, count, imagePath, tag)
        {
        }

        /// <summary>
        /// Adds <paramref name="count"/> channels named "label[1]" to "label[count]"; their
        /// descriptions follow the controller variable layout, for example "SwitchCabinet[2].In[1]".
        /// </summary>
        protected void AddChannels(string location, int slot, string label, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                var name = "{0}[{1}]".FormatWith(label, i + 1);
                AddItem(new HardwareChannelItem<bool>(name, "{0}[{1}].{2}".FormatWith(location, slot, name), false, this));
            }
        }

        /// <summary>
        /// Gets or sets the values of the channels as bits.
        /// </summary>
        public ushort CurrentValue
        {
            get
            {
                ushort ret = 0;
                for (int i = 0; i < ChannelCount; i++)
                    ret |= ((ushort)((this[i].Value ? 1 : 0) << i));

                return ret;
            }
            set
            {
                for (int i = 0; i < ChannelCount; i++)
                {
                    int flag = 1 << i;
                    this[i].Value = (value & flag) == flag;
                }
            }
        }

        /// <summary>
        /// Rebuilds the descriptions of the channels for the new slot.
        /// </summary>
        protected override void ChangeDescription(int slot)
        {
            var location = ConfigItem.LocationType.GetDescription();
            foreach (var item in Items)
                item.Description = "{0}[{1}].{2}".FormatWith(location, slot, item.Name);
        }
    }
}
