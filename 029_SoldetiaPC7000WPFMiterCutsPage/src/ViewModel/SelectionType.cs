/*
 * Enumerates selection states, each carrying a Description attribute that repeats its name.
 */
using System.ComponentModel;

namespace Soldetia.PC7000.WPF.MiterCutsPage.ViewModel
{
    public enum SelectionType
    {
        /// <summary>
        /// None is the zero default that SelectionConverter falls back to.
        /// </summary>
        [Description("None")]
        None,

        [Description("AValue")]
        AValue,

        [Description("BValue")]
        BValue,

        [Description("BetaValue")]
        BetaValue,

        [Description("BetaValueLocked")]
        BetaValueLocked
    }
}
