using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The 12-channel digital input modul XODI9371.
    /// </summary>
    [FactoryLabel(ModulType.XODI9371)]
    public class XODI9371 : BaseIOModul
    {
        /// <summary>
        /// Initializes a new instance of the XODI9371 class.
        /// </summary>
        /// <param name="location">The location in which the XODI9371 is located.</param>
        /// <param name="slot">The slot on the interconnecting unit to which the XODI9371 is been connected to.</param>
        /// <param name="statusOk">Flag indicating if the XODI9371 is ok and ready to read or write.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public XODI9371(string location, int slot, bool statusOk = false, object tag = null)
            : base("DI9371", "DigitalInput".GetString(), statusOk, 12, "/Soldetia.Shared.WPF.Resources;component/Images/X20_DI9371.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            ConfigItem.ModulType = ModulType.XODI9371;
            ConfigItem.Slot = slot;

            AddChannels(location, slot, "In", 12);
        }
    }
}
