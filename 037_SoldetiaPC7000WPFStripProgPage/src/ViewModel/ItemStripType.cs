/*
 * Strip item kinds with fixed numeric values. The converter offers only the first three for the
 * first strip, omitting Cut.
 */
using System.ComponentModel;

namespace Soldetia.PC7000.WPF.StripProgPage.ViewModel
{
    public enum ItemStripType
    {
        [Description("Absolute")]
        Absolute = 0,
        [Description("AbsoluteCalculation")]
        AbsoluteCalculation = 1,
        [Description("AutoMeasure")]
        AutoMeasure = 2,
        [Description("Cut")]
        Cut=3,
    }
}
