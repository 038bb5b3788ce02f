using System.Text;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The 4-channel signal counter modul XODC1196 for count signals up to 10kHz.
    /// </summary>
    [FactoryLabel(ModulType.XODC1196)]
    public class XODC1196 : BaseModul<CounterItem, int>
    {
        /// <summary>
        /// Initializes a new instance of the XODC1196 class.
        /// </summary>
        /// <param name="location">The location in which the XODC1196 is located.</param>
        /// <param name="slot">The slot on the interconnecting unit to which the XODC1196 is been connected to.</param>
        /// <param name="statusOk">Flag indicating if the XODC1196 is ok and ready to read or write.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public XODC1196(string location, int slot, bool statusOk = false, object tag = null)
            : base("DC1196", "Counter".GetString(), statusOk, 1, "/Soldetia.Shared.WPF.Resources;component/Images/X20_DC1196.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            ConfigItem.ModulType = ModulType.XODC1196;
            ConfigItem.Slot = slot;

            // ChannelCount is 1, so only one counter channel is created even though the module is
            // described as having four.
            for (int i = 0; i < (ChannelCount); ++i)
            {
                var name = "Counter[{0}]".FormatWith(i + 1);
                // The description follows the controller variable layout, for example
                // "SwitchCabinet[3].Counter[1]".
                var description = "{0}[{1}].{2}[{3}]".FormatWith(location, slot, "Counter", (i + 1));

                var item = new CounterItem(name, description, this);
                AddItem(item);
            }
        }

        /// <summary>
        /// Initializes a new instance of the XODC1196 class.
        /// </summary>
        public XODC1196()
            : this("", 0, false)
        {
        }

        /// <summary>
        /// Used for updating the PVI-Names of the single .Items while the runtimer
        /// </summary>
        /// <param name="slot">The slot on the interconnecting unit to which the XODC1196 is been connected to.</param>
        protected override void ChangeDescription(int slot)
        {
            // PVI-Name des Modultyps wird dynamisch bestimmt anhand der Property LocationType im ConfigItem (Steckplatzbezeichnung)
            var location = ConfigItem.LocationType.GetDescription();
            for (int i = 0; i < (ChannelCount); ++i)
            {
                // The new slot rebuilds only the descriptions; each channel's name and value stay
                // the same.
                var description = "{0}[{1}].{2}[{3}]".FormatWith(location, slot, "Counter", (i + 1));
                this.Items[i].Description = description;
            }
        }
    }
}
