using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The modul XOAC125 with one signed 16-bit value.
    /// </summary>
    [FactoryLabel(ModulType.XOAC125)]
    public class XOAC125 : BaseModul<HardwareChannelItem<int>, int>
    {
        /// <summary>
        /// Initializes a new instance of the XOAC125 class.
        /// </summary>
        /// <param name="location">The location in which the XOAC125 is located.</param>
        /// <param name="slot">The slot on the interconnecting unit to which the XOAC125 is been connected to.</param>
        /// <param name="statusOk">Flag indicating if the XOAC125 is ok and ready to read or write.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public XOAC125(string location, int slot, bool statusOk = false, object tag = null)
            : base("AC125", "Counter".GetString(), statusOk, 1, "/Soldetia.Shared.WPF.Resources;component/Images/X20_AC125.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            ConfigItem.ModulType = ModulType.XOAC125;
            ConfigItem.Slot = slot;

            for (int i = 0; i < ChannelCount; ++i)
            {
                var name = "Value[{0}]".FormatWith(i + 1);
                AddItem(new HardwareChannelItem<int>(name, "{0}[{1}].{2}".FormatWith(location, slot, name), 0, this));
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
