using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The 12-channel digital output modul XODO9322.
    /// </summary>
    [FactoryLabel(ModulType.XODO9322)]
    public class XODO9322 : BaseIOModul
    {
        /// <summary>
        /// Initializes a new instance of the XODO9322 class.
        /// </summary>
        /// <param name="location">The location in which the XODO9322 is located.</param>
        /// <param name="slot">The slot on the interconnecting unit to which the XODO9322 is been connected to.</param>
        /// <param name="statusOk">Flag indicating if the XODO9322 is ok and ready to read or write.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public XODO9322(string location, int slot, bool statusOk = false, object tag = null)
            : base("DO9322", "DigitalOutput".GetString(), statusOk, 12, "/Soldetia.Shared.WPF.Resources;component/Images/X20_DO9322.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            ConfigItem.ModulType = ModulType.XODO9322;
            ConfigItem.Slot = slot;

            AddChannels(location, slot, "Out", 12);
        }
    }
}
