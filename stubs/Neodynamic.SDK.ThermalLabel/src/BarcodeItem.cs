// Stand-in for the Neodynamic ThermalLabel SDK (no registry serves it): a barcode item (symbology
// and code, bar sizes, human-readable text font); a bound data field replaces Code when printing.
// BarcodeItemUtils gives a sample code for the editor's new barcodes.
namespace Neodynamic.SDK.Printing
{
    public class BarcodeItem : Item
    {
        public BarcodeItem()
        {
        }

        public BarcodeItem(double x, double y, double width, double height, BarcodeSymbology symbology, string code)
            : base(x, y, width, height)
        {
            Symbology = symbology;
            Code = code;
        }

        public BarcodeSymbology Symbology { get; set; }

        public string Code { get; set; } = "";

        public bool AddChecksum { get; set; } = true;

        /// <summary>Width of the narrowest bar, in the item's unit.</summary>
        public double BarWidth { get; set; } = 0.01;

        public double BarHeight { get; set; } = 0.5;

        public BarcodeAlignment BarcodeAlignment { get; set; }

        public BarcodeTextAlignment CodeAlignment { get; set; }

        public FrameThickness BorderThickness { get; set; }

        public Font Font { get; set; } = new Font();

        public int DotCodeColumns { get; set; }

        public int DotCodeRows { get; set; }

        protected override void ScaleLengths(double factor)
        {
            BarWidth *= factor;
            BarHeight *= factor;
            BorderThickness = BorderThickness.Scale(factor);
        }

        internal override void SetBoundValue(string value)
        {
            Code = value;
        }
    }

    public static class BarcodeItemUtils
    {
        /// <summary>A code the symbology accepts, to show a new barcode before real data is set.</summary>
        public static string GenerateSampleCode(BarcodeSymbology symbology)
        {
            return symbology == BarcodeSymbology.QRCode ? "Sample QR Code 12345" : "ABC12345";
        }
    }
}
