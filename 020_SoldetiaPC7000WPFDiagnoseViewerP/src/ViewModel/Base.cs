using System;

using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Soldetia.PC7000.WPF.DiagnoseViewerPage.ViewModel
{
    /// <summary>
    /// Page layout of the diagnose report: a title at the top and up to eight module boxes of
    /// 250 x 140 points, two per row. Between BeginBox and EndBox the graphics origin is the top
    /// left corner of the box, so a module draws in box coordinates.
    /// </summary>
    public abstract class Base
    {
        private const double Margin = 40;
        private const double TitleHeight = 60;
        private const double BoxWidth = 250;
        private const double BoxHeight = 140;
        private const double BoxTitleHeight = 16;
        private const double Gap = 15;
        private const int BoxesPerRow = 2;

        private XGraphicsState _boxState;

        protected Base()
        {
            OnBrush = XBrushes.LightGreen;
            OffBrush = XBrushes.LightGray;
        }

        /// <summary>
        /// Fill of a value cell that is on (and of analog, counter and supply values).
        /// </summary>
        public XBrush OnBrush { get; set; }

        /// <summary>
        /// Fill of a digital value cell that is off.
        /// </summary>
        public XBrush OffBrush { get; set; }

        /// <summary>
        /// Draws the document title, the page's title, the date and the page number.
        /// </summary>
        protected void DrawTitle(PdfDocument document, PdfPage page, XGraphics gfx, string title)
        {
            var titleFont = new XFont("Verdana", 14, XFontStyleEx.Bold);
            var smallFont = new XFont("Verdana", 8, XFontStyleEx.Regular);
            double width = page.Width.Point - 2 * Margin;

            gfx.DrawString(document.Info.Title + " " + title, titleFont, XBrushes.Black,
                new XRect(Margin, Margin / 2, width, 20), XStringFormats.TopLeft);
            gfx.DrawString(DateTime.Now.ToString("g"), smallFont, XBrushes.Black,
                new XRect(Margin, Margin / 2, width, 20), XStringFormats.TopRight);
            gfx.DrawString(document.PageCount.ToString(), smallFont, XBrushes.Black,
                new XRect(Margin, page.Height.Point - Margin, width, 12), XStringFormats.TopCenter);
            gfx.DrawLine(XPens.Black, Margin, Margin / 2 + 22, Margin + width, Margin / 2 + 22);
        }

        /// <summary>
        /// Starts box number (1-based) on the page: draws its title above it, red when the module
        /// reports an error, and moves the origin to the box.
        /// </summary>
        protected void BeginBox(XGraphics gfx, int number, string title, bool error)
        {
            int index = number - 1;
            double x = Margin + (index % BoxesPerRow) * (BoxWidth + Gap);
            double y = TitleHeight + (index / BoxesPerRow) * (BoxTitleHeight + BoxHeight + Gap);

            _boxState = gfx.Save();
            gfx.TranslateTransform(x, y);
            var font = new XFont("Verdana", 9, XFontStyleEx.Bold);
            gfx.DrawString(title, font, error ? XBrushes.Red : XBrushes.Black,
                new XRect(0, 0, BoxWidth, BoxTitleHeight), XStringFormats.CenterLeft);
            gfx.TranslateTransform(0, BoxTitleHeight);
        }

        /// <summary>
        /// Ends the box that BeginBox started and restores the page origin.
        /// </summary>
        protected void EndBox(XGraphics gfx)
        {
            gfx.Restore(_boxState);
        }
    }
}
