using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The 24V power supply modul XOPS2100. Its channel shows the supply: digital 1 is 24V, 0 is 0V.
    /// </summary>
    [FactoryLabel(ModulType.XOPS2100)]
    public class XOPS2100 : BaseModul<BaseAnalogItem, double>
    {
        /// <summary>
        /// Initializes a new instance of the XOPS2100 class.
        /// </summary>
        /// <param name="location">The location in which the XOPS2100 is located.</param>
        /// <param name="slot">The slot on the interconnecting unit to which the XOPS2100 is been connected to.</param>
        /// <param name="statusOk">Flag indicating if the XOPS2100 is ok and ready to read or write.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public XOPS2100(string location, int slot, bool statusOk = false, object tag = null)
            : base("PS2100", "PowerSupply".GetString(), statusOk, 1, "/Soldetia.Shared.WPF.Resources;component/Images/X20_PS2100.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            ConfigItem.ModulType = ModulType.XOPS2100;
            ConfigItem.Slot = slot;

            var supply = new AnalogItemType(Ranges.Create(0.0, 24.0), 1, "24V", "{0:00.0V}");
            for (int i = 0; i < ChannelCount; ++i)
            {
                var name = "U[{0}]".FormatWith(i + 1);
                AddItem(new BaseAnalogItem(name, "{0}[{1}].{2}".FormatWith(location, slot, name), supply, this));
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
