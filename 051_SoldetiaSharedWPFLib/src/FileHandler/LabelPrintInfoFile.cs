/*
 * Holds the thermal label kept in the printer file and can build a starter layout for it.
 * LabelPrintInfo starts with an empty 80 by 60 millimetre label, and SetDefault adds a bordered
 * caption and a Code 128 barcode. LabelPrintInfoFile stores it as LabelPrinter.tl.
 */
using System.ComponentModel.Design;
using System.Text;
using Soldetia.Shared.Common.IO;
using Neodynamic.SDK.Printing;
using Soldetia.Shared.WPF.Localization;
using Font = Neodynamic.SDK.Printing.Font;

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class LabelPrintInfo : IFileBase
    {

        private ThermalLabel _thermalLabel = new ThermalLabel(UnitType.Mm, 80, 60); 

        public ThermalLabel ThermalLabel
        {
            get { return _thermalLabel; }
            set
            {
                if (Equals(_thermalLabel, value))
                {
                    return;
                }
                _thermalLabel = value;
            }
        }

        /// <summary>
        /// Generate Default Label 
        /// </summary>
        public void SetDefault()
        {
            _thermalLabel.GapLength = 3;
            // Items use the label's millimetre units: the caption sits at x 1, y 4, 78 wide by 20
            // high, inside the 80 mm width.
            var font = new TextItem(1, 4, 78, 20, Phrase2String.GetString("NewLabelPrinterFile"));
            font.Font.Name = "NativePrinterFontB";
            // Font size counts printer dots, not points.
            font.Font.Unit = FontUnit.Dot;
            font.Font.Size = 10;
            font.BorderThickness = new FrameThickness(1);
            font.TextAlignment = TextAlignment.Center;
            font.TextPadding = new FrameThickness(0, 0.1, 0, 0);

            // The barcode starts at y 20, where the caption box ends, and DataField binds it to a
            // field named Id.
            var barcode = new BarcodeItem(1, 20, 78, 30, BarcodeSymbology.Code128, "OO2935");
            barcode.DataField = "Id";
            barcode.BarWidth = 0.5d;
            barcode.BarHeight = 15;
            barcode.BarcodeAlignment = BarcodeAlignment.BottomCenter;
            barcode.CodeAlignment = BarcodeTextAlignment.BottomCenter;
            barcode.BorderThickness = new FrameThickness(1);
            // Items are appended, so a second SetDefault call adds a second caption and a second
            // barcode.
            _thermalLabel.Items.Add(font);
            _thermalLabel.Items.Add(barcode);
        }
    }

    public class LabelPrintInfoFile : FileBase<LabelPrintInfo>
    {
        #region Constructors

        public LabelPrintInfoFile()
        {
            FileName = "LabelPrinter.tl";
            FileType = "LabelPrinterFile";
        }
        #endregion
    }
}
