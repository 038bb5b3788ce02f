using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The digital mixed modul XODM9324 with 8 inputs (bits 0-7) and 8 outputs (bits 8-15).
    /// </summary>
    [FactoryLabel(ModulType.XODM9324)]
    public class XODM9324 : BaseIOModul
    {
        /// <summary>
        /// Initializes a new instance of the XODM9324 class.
        /// </summary>
        /// <param name="location">The location in which the XODM9324 is located.</param>
        /// <param name="slot">The slot on the interconnecting unit to which the XODM9324 is been connected to.</param>
        /// <param name="statusOk">Flag indicating if the XODM9324 is ok and ready to read or write.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public XODM9324(string location, int slot, bool statusOk = false, object tag = null)
            : base("DM9324", "DigitalMixed".GetString(), statusOk, 16, "/Soldetia.Shared.WPF.Resources;component/Images/X20_DM9324.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            ConfigItem.ModulType = ModulType.XODM9324;
            ConfigItem.Slot = slot;

            AddChannels(location, slot, "In", 8);
            AddChannels(location, slot, "Out", 8);
        }
    }
}
