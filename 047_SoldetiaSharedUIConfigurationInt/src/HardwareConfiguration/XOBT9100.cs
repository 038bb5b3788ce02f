using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The 1-Slot bus transmitter modul XOBT9100.
    ///
    /// This module has no channels during the runtime.
    /// </summary>
    [FactoryLabel(ModulType.XOBT9100)]
    public class XOBT9100 : BaseModul<HardwareChannelItem, bool>
    {
        public XOBT9100(string location, int slot, bool statusOk = false, object tag = null)
            : base("BT9100", "X2XTransmitter".GetString(), statusOk, 0, "/Soldetia.Shared.WPF.Resources;component/Images/X20_BT9100.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            ConfigItem.ModulType = ModulType.XOBT9100;
            ConfigItem.Slot = slot;
        }
    }
}
