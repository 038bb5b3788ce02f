/*
 * Lists the two miter cut directions, each tagged with a matching Description.
 */
using System.ComponentModel;

namespace Soldetia.PC7000.WPF.MiterCutsPage.ViewModel
{
    public enum MiterCutType
    {
        [Description("RightAngle")]
        RightAngle,

        [Description("LeftAngle")]
        LeftAngle
    }
}
