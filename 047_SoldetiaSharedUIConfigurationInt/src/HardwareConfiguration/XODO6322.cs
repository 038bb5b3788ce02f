using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The 6-channel digital output modul XODO6322.
    /// </summary>
    [FactoryLabel(ModulType.XODO6322)]
    public class XODO6322 : BaseIOModul
    {
        /// <summary>
        /// Initializes a new instance of the XODO6322 class.
        /// </summary>
        /// <param name="location">The location in which the XODO6322 is located.</param>
        /// <param name="slot">The slot on the interconnecting unit to which the XODO6322 is been connected to.</param>
        /// <param name="statusOk">Flag indicating if the XODO6322 is ok and ready to read or write.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public XODO6322(string location, int slot, bool statusOk = false, object tag = null)
            : base("DO6322", "DigitalOutput".GetString(), statusOk, 6, "/Soldetia.Shared.WPF.Resources;component/Images/X20_DO6322.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            ConfigItem.ModulType = ModulType.XODO6322;
            ConfigItem.Slot = slot;

            AddChannels(location, slot, "Out", 6);
        }
    }
}
