/*
 * Renders hardware module diagnostics onto PDF pages. DrawPage takes one page's slice of a module
 * list, draws the page title, then draws each non-null module as a numbered box. DrawModuls
 * brackets each module between BeginBox and EndBox and fills a 250 by 140 point table between
 * them: a name column 0–50, a description column 50–200 and a value column 200–250. Each module
 * type that matches gets its own loop that writes one row per channel. The value formatting
 * depends on the module type.
 */
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIConfiguration.Interface;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

using System.Linq;

using HardwareModuls = Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration.HardwareModuls;
using HardwareChannelItem = Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration.HardwareChannelItem;
using XOAO2622 = Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration.XOAO2622;
using XOAI2622 = Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration.XOAI2622;
using XODC1196 = Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration.XODC1196;
using XOAC125 = Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration.XOAC125;
using XOPS2100 = Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration.XOPS2100;
using System.ComponentModel.Composition;
using System.Windows;

using Phrase2String = Soldetia.Shared.WPF.Localization.Phrase2String;
using System.Linq.Expressions;
using System;

namespace Soldetia.PC7000.WPF.DiagnoseViewerPage.ViewModel
{
    /// <summary>
    /// Draws module tables into PDF pages, using the title, box and brush members it inherits from
    /// Base.
    /// </summary>
    public class Modul : Base
    {
        #region Public Methods and Operators

        /// <summary>
        /// Draws the modules with indexes i up to i + numberOfPageItems - 1, stopping early at
        /// lmItems.Count. For example, with i = 6, numberOfPageItems = 6 and 8 modules, only
        /// indexes 6 and 7 are drawn, as box numbers 1 and 2.
        /// </summary>
        public void DrawPage(PdfDocument document, PdfPage page, HardwareModuls lmItems, int i, int numberOfPageItems, string title)
        {
            // All drawing for the page, including the title and every module box, goes through
            // this one graphics object.
            var gfx = XGraphics.FromPdfPage(page);

            this.DrawTitle(document, page, gfx, title);

            // If numberOfPageItems is 0, the upper bound equals i and the loop never runs, so the
            // modulo below is never reached with a zero divisor.
            for (var index = i; index < System.Math.Min(i + numberOfPageItems, lmItems.Count); index++)
            {


                var item = lmItems[index];
                if (item != null)
                {
                    // The box number is the index modulo the page size, plus 1. It counts
                    // 1..numberOfPageItems within the page only when i is a multiple of
                    // numberOfPageItems. A skipped null module still uses up its number, which
                    // leaves a gap.
                    this.DrawModuls(gfx, index % numberOfPageItems + 1, item);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Draws one module's box. The title combines slot, name, description and an OK/Fail flag,
        /// and the same error flag is passed to BeginBox. The channel table is drawn at the
        /// graphics origin, and number is used only by BeginBox.
        /// </summary>
        private void DrawModuls(XGraphics gfx, int number, HardwareChannelItem modul)
        {
            var slot = modul.Slot;
            var cardname = modul.Name;
            var cardConfig = modul.Description;
            var error = modul.Error;

            // For example, slot 3, name "X", description "Y" with Error set gives "[3] X Y
            // Modul=[Fail]".
            string boxTitle = "[{0}] {1} {2} Modul=[{3}]".FormatWith(slot, cardname, cardConfig, error ? "Fail" : "OK");

            // BeginBox must run before the table drawing and EndBox after it, because every
            // coordinate below is relative to (0,0).
            BeginBox(gfx, number, boxTitle, error);


            // Set font encoding to unicode
            var xPdfFontOptions = new XPdfFontOptions(PdfFontEncoding.Unicode);
            // This fixed frame defines the table. Its height divided by 12 gives the row height,
            // and its width fixes the two column divider lines.
            var rect = new XRect(0, 0, 250, 140);
            var fontSize = 10;

            var font = new XFont("Verdana", fontSize, XFontStyleEx.Regular, xPdfFontOptions);
            var textBrush = XBrushes.Purple;
            var stringFormat = new XStringFormat();
            // 140 / 12 is about 11.67 points per row. Row i starts at 11.67 * i, so a module with
            // more than 12 channels draws rows below the frame.
            double rowHeight = rect.Height / 12;
            gfx.DrawRectangle(XPens.YellowGreen, rect);
            // These two vertical lines split the frame at x = 50 and x = 200 (width minus 50).
            // That matches the 50, 150 and 50 point cell rectangles built in each row.
            gfx.DrawLine(XPens.YellowGreen, 50, 0, 50, rect.Height);
            gfx.DrawLine(XPens.YellowGreen, rect.Width - 50, 0, rect.Width - 50, rect.Height);

            // Digital modules show the channel's own name and an On/Off cell. The cell is filled
            // with OnBrush or OffBrush according to the boolean value.
            if (modul is BaseIOModul ioModul)
            {
                for (var i = 0; i < ioModul.Items.Count; i++)
                {
                    var digitalItem = ioModul.Items[i];
                    string description = Phrase2String.GetString(digitalItem.Description, "Free", null);
                    // If the localized lookup yields null or an empty string, the description cell
                    // shows "frei" instead.
                    if (description.IsNullOrEmpty())
                    {
                        description = "frei";
                    }
                    // Each row draws only its top border. The frame's bottom edge closes the last
                    // row only when there are exactly 12 rows.
                    gfx.DrawLine(XPens.YellowGreen, 0, rowHeight * i, rect.Width, rowHeight * i);
                    // stringFormat is shared by all rows and columns. Alignment is set to Center
                    // before each row is drawn.
                    stringFormat.Alignment = XStringAlignment.Center;
                    var y = rowHeight * i;
                    var titleRect = new XRect(0, y, 50, rowHeight);
                    var rectDescription = new XRect(50, y, rect.Width - 100, rowHeight);
                    var rectLogicValue = new XRect(200, y, 50, rowHeight);

                    gfx.DrawString(digitalItem.Name, font, textBrush, titleRect, stringFormat);
                    gfx.DrawString(description, font, textBrush, rectDescription, stringFormat);

                    var logicValue = digitalItem.Value ? "On" : "Off";
                    gfx.DrawRectangle(XPens.YellowGreen, digitalItem.Value ? this.OnBrush : this.OffBrush, rectLogicValue);
                    // The On/Off word is passed through Phrase2String, with "Off" as the fallback
                    // argument, and then wrapped in brackets.
                    gfx.DrawString("[{0}]".FormatWith(Phrase2String.GetString(logicValue, "Off", null)), font, textBrush, rectLogicValue, stringFormat);

                }
            }

            // Unlike digital rows, analog output rows are labelled by their 1-based position
            // ("ADC:[1]", "ADC:[2]", …). The value cell is always filled with OnBrush and the
            // value is followed by a V suffix.
            if (modul is XOAO2622 analogOutputModul)
            {
                for (var i = 0; i < analogOutputModul.Items.Count; i++)
                {
                    var anOutItem = analogOutputModul.Items[i];
                    string description = Phrase2String.GetString(anOutItem.Description, "Free", null);
                    if (description.IsNullOrEmpty())
                    {
                        description = "frei";
                    }
                    gfx.DrawLine(XPens.YellowGreen, 0, rowHeight * i, rect.Width, rowHeight * i);
                    stringFormat.Alignment = XStringAlignment.Center;
                    var y = rowHeight * i;
                    var titleRect = new XRect(0, y, 50, rowHeight);
                    var rectDescription = new XRect(50, y, rect.Width - 100, rowHeight);
                    var rectLogicValue = new XRect(200, y, 50, rowHeight);

                    gfx.DrawString("ADC:[{0}]".FormatWith(i + 1), font, textBrush, titleRect, stringFormat);
                    gfx.DrawString(description, font, textBrush, rectDescription, stringFormat);

                    gfx.DrawRectangle(XPens.YellowGreen, this.OnBrush, rectLogicValue);
                    gfx.DrawString("[{0}V]".FormatWith(anOutItem.Value), font, textBrush, rectLogicValue, stringFormat);
                }
            }

            // Analog input rows use the same layout, but their labels are "DAC:[n]" with n
            // 1-based. The value is again shown in volts on an OnBrush fill.
            if (modul is XOAI2622 analogInputModul)
            {
                for (var i = 0; i < analogInputModul.Items.Count; i++)
                {
                    var anInItem = analogInputModul.Items[i];
                    string description = Phrase2String.GetString(anInItem.Description, "Free", null);
                    if (description.IsNullOrEmpty())
                    {
                        description = "frei";
                    }
                    gfx.DrawLine(XPens.YellowGreen, 0, rowHeight * i, rect.Width, rowHeight * i);
                    stringFormat.Alignment = XStringAlignment.Center;
                    var y = rowHeight * i;
                    var titleRect = new XRect(0, y, 50, rowHeight);
                    var rectDescription = new XRect(50, y, rect.Width - 100, rowHeight);
                    var rectLogicValue = new XRect(200, y, 50, rowHeight);

                    gfx.DrawString("DAC:[{0}]".FormatWith(i + 1), font, textBrush, titleRect, stringFormat);
                    gfx.DrawString(description, font, textBrush, rectDescription, stringFormat);

                    gfx.DrawRectangle(XPens.YellowGreen, this.OnBrush, rectLogicValue);
                    gfx.DrawString("[{0}V]".FormatWith(anInItem.Value), font, textBrush, rectLogicValue, stringFormat);
                }
            }

            // Counter rows are labelled "CNT:[n]" and show the raw value with no unit.
            if (modul is XODC1196 counterModul)
            {
                for (var i = 0; i < counterModul.Items.Count; i++)
                {
                    var cntItem = counterModul.Items[i];
                    string description = Phrase2String.GetString(cntItem.Description, "Free", null);
                    if (description.IsNullOrEmpty())
                    {
                        description = "frei";
                    }
                    gfx.DrawLine(XPens.YellowGreen, 0, rowHeight * i, rect.Width, rowHeight * i);
                    stringFormat.Alignment = XStringAlignment.Center;
                    var y = rowHeight * i;
                    var titleRect = new XRect(0, y, 50, rowHeight);
                    var rectDescription = new XRect(50, y, rect.Width - 100, rowHeight);
                    var rectLogicValue = new XRect(200, y, 50, rowHeight);

                    gfx.DrawString("CNT:[{0}]".FormatWith(i + 1), font, textBrush, titleRect, stringFormat);
                    gfx.DrawString(description, font, textBrush, rectDescription, stringFormat);

                    gfx.DrawRectangle(XPens.YellowGreen, this.OnBrush, rectLogicValue);
                    gfx.DrawString("[{0}]".FormatWith(cntItem.Value), font, textBrush, rectLogicValue, stringFormat);
                }
            }

            // These modules are drawn exactly like the counter module: a "CNT:[n]" label and the
            // raw value with no unit.
            if (modul is XOAC125 acModul)
            {
                for (var i = 0; i < acModul.Items.Count; i++)
                {
                    var cntItem = acModul.Items[i];
                    string description = Phrase2String.GetString(cntItem.Description, "Free", null);
                    if (description.IsNullOrEmpty())
                    {
                        description = "frei";
                    }
                    gfx.DrawLine(XPens.YellowGreen, 0, rowHeight * i, rect.Width, rowHeight * i);
                    stringFormat.Alignment = XStringAlignment.Center;
                    var y = rowHeight * i;
                    var titleRect = new XRect(0, y, 50, rowHeight);
                    var rectDescription = new XRect(50, y, rect.Width - 100, rowHeight);
                    var rectLogicValue = new XRect(200, y, 50, rowHeight);

                    gfx.DrawString("CNT:[{0}]".FormatWith(i + 1), font, textBrush, titleRect, stringFormat);
                    gfx.DrawString(description, font, textBrush, rectDescription, stringFormat);

                    gfx.DrawRectangle(XPens.YellowGreen, this.OnBrush, rectLogicValue);
                    gfx.DrawString("[{0}]".FormatWith(cntItem.Value), font, textBrush, rectLogicValue, stringFormat);
                }
            }

            // Power supply rows use the channel's own name as the label, like digital rows, but
            // show the value in volts on an OnBrush fill.
            if (modul is XOPS2100 powerSupplyModul)
            {
                for (var i = 0; i < powerSupplyModul.Items.Count; i++)
                {
                    var psItem = powerSupplyModul.Items[i];
                    string description = Phrase2String.GetString(psItem.Description, "Free", null);
                    if (description.IsNullOrEmpty())
                    {
                        description = "frei";
                    }
                    gfx.DrawLine(XPens.YellowGreen, 0, rowHeight * i, rect.Width, rowHeight * i);
                    stringFormat.Alignment = XStringAlignment.Center;
                    var y = rowHeight * i;
                    var titleRect = new XRect(0, y, 50, rowHeight);
                    var rectDescription = new XRect(50, y, rect.Width - 100, rowHeight);
                    var rectLogicValue = new XRect(200, y, 50, rowHeight);

                    gfx.DrawString(psItem.Name, font, textBrush, titleRect, stringFormat);
                    gfx.DrawString(description, font, textBrush, rectDescription, stringFormat);

                    gfx.DrawRectangle(XPens.YellowGreen, this.OnBrush, rectLogicValue);
                    gfx.DrawString("[{0}V]".FormatWith(psItem.Value), font, textBrush, rectLogicValue, stringFormat);
                }
            }

            // EndBox closes the box that BeginBox opened. It runs for every module, including one
            // that matches none of the type checks and so has only the empty frame.
            EndBox(gfx);
        }

        #endregion
    }
}
