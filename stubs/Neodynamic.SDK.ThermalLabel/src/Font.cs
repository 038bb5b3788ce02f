// Stand-in for the Neodynamic ThermalLabel SDK (no registry serves it): the font of a text or
// barcode item (name, size and the unit of the size).
namespace Neodynamic.SDK.Printing
{
    public class Font
    {
        public string Name { get; set; } = "Arial";

        public double Size { get; set; } = 10;

        public FontUnit Unit { get; set; } = FontUnit.Point;

        /// <summary>Copies name, size and unit from the given font.</summary>
        public void UpdateFrom(Font font)
        {
            StoredProperties.Copy(this, font);
        }
    }
}
