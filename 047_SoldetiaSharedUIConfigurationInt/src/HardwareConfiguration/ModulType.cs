using System.ComponentModel;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The kinds of entries of a hardware configuration. Each module type labels the class that
    /// <see cref="HardwareModulFactory"/> creates for it.
    /// </summary>
    public enum ModulType
    {
        None,
        No,         // the entry of a location itself (its Param is the unit's controller name)
        Unit,
        CPU,
        PCI8405,
        XOBR9300,
        XOBT9100,
        XOAI2622,
        XOAO2622,
        XODC1196,
        XODI9371,
        XODO9322,
        XODM9324,
        XODO6322,
        XOAC125,
        XOPS2100,
        CM_Undefined,

        /// <summary>
        /// The names under which the controller's diagnose variables of a module are registered;
        /// each one is the module type itself, so the diagnose property is found for the module.
        /// </summary>
        [Description("XOAC125")]
        CM_XOAC125 = XOAC125,
        [Description("XOAI2622")]
        CM_XOAI2622 = XOAI2622,
        [Description("XOAO2622")]
        CM_XOAO2622 = XOAO2622,
        [Description("XODC1196")]
        CM_XODC1196 = XODC1196,
        [Description("XODI9371")]
        CM_XODI9371 = XODI9371,
        [Description("XODM9324")]
        CM_XODM9324 = XODM9324,
        [Description("XODO6322")]
        CM_XODO6322 = XODO6322,
        [Description("XODO9322")]
        CM_XODO9322 = XODO9322,
        [Description("XOPS2100")]
        CM_XOPS2100 = XOPS2100,

        /// <summary>
        /// Older names from the default layout, named after the job of the module in its slot:
        /// analog pressure input and output, digital inputs and outputs, the length counter.
        /// </summary>
        [Description("XOAI2622")]
        Pressure_FB = XOAI2622,
        [Description("XOAO2622")]
        Pressure_FA = XOAO2622,
        [Description("XODI9371")]
        SawEngine2Quit = XODI9371,
        [Description("XODI9371")]
        BelowSquaring = XODI9371,
        [Description("XODC1196")]
        CuttingLength = XODC1196,
        [Description("XODC1196")]
        CuttingValue = XODC1196,
        [Description("XODO9322")]
        PreScratch = XODO9322,
        [Description("XODO9322")]
        LabelPrinter = XODO9322,
        [Description("XODO9322")]
        Hovercraft = XODO9322
    }
}
