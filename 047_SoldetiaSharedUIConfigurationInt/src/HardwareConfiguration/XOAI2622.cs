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
    /// The 4-channel analog univeral input modul XOAI2622 which has a resolution of 12 bit.
    /// </summary>
    [FactoryLabel(ModulType.XOAI2622)]
    public class XOAI2622 : BaseModul<AnalogInputItem, double>
    {
        /// <summary>
        /// Initializes a new instance of the XOAI2622 class.
        /// </summary>
        /// <param name="location">The location in which the XOAI2622 is located.</param>
        /// <param name="slot">The slot on the interconnecting unit to which the XOAI2622 is been connected to.</param>
        /// <param name="aiTypes">Every channel of the XOAI2622 has a certain configurable type (more detailed information can be found at <see cref="AnalogItemTypes"/> and <see cref="AnalogItemType"/>).</param>
        /// <param name="statusOk">Flag indicating if the XOAI2622 is ok and ready to read or write.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public XOAI2622(string location, int slot, IList<AnalogItemType> aiTypes, bool statusOk = false, object tag = null)
            : base("AI2622", "DAC:12Bit".GetString(), statusOk, aiTypes.Count, "/Soldetia.Shared.WPF.Resources;component/Images/X20_AI2622.png", tag)
        {
            // init configuration data
            ConfigItem.LocationType = EnumUtil.GetEnumValue<LocationType>(location);
            ConfigItem.ModulType = ModulType.XOAI2622;
            ConfigItem.Slot = slot;
            // The stored Param is written back from the list that was parsed, so unrecognized
            // types from the original string are lost.
            ConfigItem.Param = AnalogItemTypes.ToString(aiTypes);

            // There is one channel for each parsed type, and it matches ChannelCount from the base
            // constructor. An empty list gives a module with no channels.
            for (int i = 0; i < aiTypes.Count; ++i)
            {
                // Description is important for Localization!
                var name = "DAC:[{0}]{1}/{2}".FormatWith((i + 1), aiTypes[i].Range.LowerBound, aiTypes[i].Range.UpperBound);
                // This name follows the controller variable layout, for example
                // "SwitchCabinet[2].DAC:12Bit[1]" for channel 1 in slot 2, and it is rebuilt by
                // ChangeDescription.
                var description = "{0}[{1}].{2}[{3}]".FormatWith(location, slot, "DAC:12Bit", (i + 1)); 
                    
                var item = new AnalogInputItem(name, description, aiTypes[i], this);
                // Every channel starts at full-scale count 4095, which is the upper bound of its
                // own range.
                item.Digital = 4095; //10V
                AddItem(item);
            }
        }

        /// <summary>
        /// Initializes a new instance of the XOAI2622 class.
        /// </summary>
        public XOAI2622()
            : this("", 0, new List<AnalogItemType>(), false)
        {
        }

        /// <summary>
        /// Used for updating the PVI-Bezeichnung bei der Übergabe der einzelnen .Items wärend des runtime
        /// </summary>
        /// <param name="slot">The slot on the interconnecting unit to which the XOAI2622 is been connected to.</param>
        protected override void ChangeDescription(int slot)
        {
            // PVI-Name des Modultyps wird dynamisch bestimmt anhand der Property LocationType im ConfigItem (Steckplatzbezeichnung)
            var location = ConfigItem.LocationType.GetDescription();
            // Only descriptions are rebuilt here, and the location comes from ConfigItem rather
            // than the constructor string. Names and values are kept.
            for (int i = 0; i < (ChannelCount); ++i)
            {
                var description = "{0}[{1}].{2}[{3}]".FormatWith(location, slot, "DAC:12Bit", (i + 1));

                this.Items[i].Description = description;
            }
        }      

    }
}
