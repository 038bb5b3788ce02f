using System;
using System.Linq;
using System.Text;
using Soldetia.Shared.Common;
using System.Collections.Generic;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The 4-channel analog universal output modul XOAO2622 which has a resolution of 12 bit.
    /// </summary>
    [FactoryLabel(ModulType.XOAO2622)]
    public class XOAO2622 : BaseModul<AnalogOutputItem, double>
    {
        /// <summary>
        /// Initializes a new instance of the XOAO2622 class.
        /// </summary>
        /// <param name="location">The location in which the XOAO2622 is located.</param>
        /// <param name="slot">The slot on the interconnecting unit to which the XOAO2622 is been connected to.</param>
        /// <param name="aiTypes">Every channel of the XOAO2622 has a certain configurable type (more detailed information can be found at <see cref="AnalogItemTypes"/> and <see cref="AnalogItemType"/>).</param>
        /// <param name="statusOk">Flag indicating if the XOAO2622 is ok and ready to read or write.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public XOAO2622(string location, int slot, IList<AnalogItemType> aiTypes, bool statusOk = false, object tag = null)
            : base("AO2622", "ADC:12Bit".GetString(), statusOk, aiTypes.Count, "/Soldetia.Shared.WPF.Resources;component/Images/X20_AO2622.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            ConfigItem.ModulType = ModulType.XOAO2622;
            ConfigItem.Slot = slot;
            // Param is the normalized type list, such as "10V;420MA;", and CreateHardwareModul
            // reads it back from there.
            ConfigItem.Param = AnalogItemTypes.ToString(aiTypes);

            for (int i = 0; i < aiTypes.Count; ++i)
            {

                var name = "ADC:[{0}]{1}/{2}".FormatWith((i + 1), aiTypes[i].Range.LowerBound, aiTypes[i].Range.UpperBound);
                // This follows the same layout as the inputs but uses the "ADC:12Bit" channel tag.
                var description = "{0}[{1}].{2}[{3}]".FormatWith(location, slot, "ADC:12Bit", (i + 1));              

                var item = new AnalogOutputItem(name, description, aiTypes[i], this);
                // Outputs start at count 0, which is the lower bound of each range: -10 V, 0 mA or
                // 4 mA depending on the type.
                item.Digital = 0; // -10V or 0mA
                AddItem(item);
            }
        }

        /// <summary>
        /// Initializes a new instance of the XOAO2622 class.
        /// </summary>
        public XOAO2622()
            : this("", 0, new List<AnalogItemType>(), false)
        {
        }

        /// <summary>
        /// Used for updating the PVI-Names of the single .Items while the runtimer
        /// </summary>
        /// <param name="slot">The slot on the interconnecting unit to which the XOAO2622 is been connected to.</param>
        protected override void ChangeDescription(int slot)
        {
            // PVI-Name des Modultyps wird dynamisch bestimmt anhand der Property LocationType im ConfigItem (Steckplatzbezeichnung)
            var location = ConfigItem.LocationType.GetDescription();
            // Only the descriptions are rebuilt here; names and output values are kept.
            for (int i = 0; i < (ChannelCount); ++i)
            {
                var description = "{0}[{1}].{2}[{3}]".FormatWith(location, slot, "ADC:12Bit", (i + 1));
                this.Items[i].Description = description;
            }
        }       
    }
}
