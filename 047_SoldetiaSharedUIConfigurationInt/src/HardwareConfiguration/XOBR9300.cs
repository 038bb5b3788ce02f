/*
 * Defines the module the hardware factory creates for the XOBR9300 label. Its constructor hands
 * the base a fixed name, a localized description, a channel count of one and an image path. It
 * then stores the location, module type and slot in ConfigItem and adds no channel items.
 */
using System.Text;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The 1-Slot transmitter/receiver modul XOBR9300.
    ///
    /// This module has no channels during the runtime.
    /// </summary>
    [FactoryLabel(ModulType.XOBR9300)]
    public class XOBR9300 : BaseModul<HardwareChannelItem, bool>
    {
        public XOBR9300(string location, int slot, bool statusOk = false, object tag = null)
            : base("BR9300", "X2XReceiver".GetString(), statusOk, 1, "/Soldetia.Shared.WPF.Resources;component/Images/X20_BR9300.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            // Unlike the analog modules, Param is left unset, since this module has no channel
            // types to write into it.
            ConfigItem.ModulType = ModulType.XOBR9300;
            ConfigItem.Slot = slot;
        }

        public XOBR9300()
            : this("", 0, false)
        {
        }
    }
}
