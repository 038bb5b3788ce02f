/*
 * Lists the rabbet kinds a nut item can take; the first nut is limited to the two Absolute kinds,
 * and Rabbet sets a minimum.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Soldetia.PC7000.WPF.NutProgPage.ViewModel
{
    public enum ItemRabbetType
    {
        [Description("Absolute")]
        Absolute,
        [Description("AbsoluteNoCut")]
        AbsoluteNoCut,
        [Description("Distance")]
        Distance,
        [Description("Cut")]
        Cut,
        [Description("Rabbet")]
        Rabbet
    }
}
