using System;
using System.Windows;

namespace Soldetia.Shared.WPF.Lib
{
    // Use this class to convert values between device-independent pixels (DIP), physical units (metrics & imperial), and physical pixels.
    public static class DipHelper
    {
        // The Dpi base is the DPi used for setting up a system from a WPF point of view.
        const double DpiBase = 96.0;

        // Inch definitions thanks to Wikipedia: http://en.wikipedia.org/wiki/Centimetre     
        const double Inch = 2.54; // 1 in = 2.54 cm. (by definition)     
        const double Deci = 10.0; // 1 cm = 10 mm. (by definition)

        public static double MmToDip(double mm)
        {
            // For example, 25.4 mm becomes 2.54 cm, which becomes 96 DIP.
            return CmToDip(mm / Deci);
        }

        public static double CmToDip(double cm)
        {
            // One inch is 2.54 cm and also 96 DIP, so 2.54 cm gives 96.
            return (cm * DpiBase / Inch);
        }

        public static double InchToDip(double inch)
        {
            return (inch * DpiBase);
        }

        public static double DipToInch(double dip)
        {
            return (dip / DpiBase);
        }

        public static double PtToDip(double pt)
        {
            // A point is 1/72 inch, so 12 pt gives 16 DIP.
            return (pt * DpiBase / 72);
        }

        public static double DipToCm(double dip)
        {
            return (dip * Inch / DpiBase);
        }

        public static double DipToMm(double dip)
        {
            return (DipToCm(dip) * Deci);
        }

        // Retrieves the DPI scale factor used from a WPF point of view.
        private static Point GetSystemDpiFactor()
        {
            // Stays (0,0) when the main window has no presentation source or composition target.
            Point ret = new Point();

            var window = PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow);
            if (window != null && window.CompositionTarget != null)
            {
                // M11 and M22 are the DIP-to-device scale factors, for example 1.25 at 120 DPI.
                var m = window.CompositionTarget.TransformToDevice;
                ret.X = m.M11;
                ret.Y = m.M22;
            }
            return ret;
        }

        // Retrieves the absolute DPI used from a WPF point of view.
        public static Point GetSystemDpi()
        {
            Point factor = GetSystemDpiFactor();
            // For example, a factor of 1.25 gives 120 DPI.
            return new Point(factor.X * DpiBase, factor.Y * DpiBase);
        }

        // Returns the current resolution of the screen in use.
        public static Point GetPhysicalDpi(double diagonalScreenSize)
        {
            Point factor = GetSystemDpiFactor();

            // Primary screen size in DIP times the factor gives physical pixels, for example 1536
            // × 1.25 = 1920.
            double width_px = SystemParameters.PrimaryScreenWidth * factor.X;
            double height_px = SystemParameters.PrimaryScreenHeight * factor.Y;
            double aspect_ratio = width_px / height_px;
            // This is the height in inches for diagonal d and aspect r: d / sqrt(r² + 1). At 24 in
            // and 16:9 it gives about 11.77 in high and 20.92 in wide.
            double diag = diagonalScreenSize / Math.Sqrt(aspect_ratio * aspect_ratio + 1);
            double width = aspect_ratio * diag;

            // Rounded to whole DPI, 1920 / 20.92 gives 92 and 1080 / 11.77 gives 92.
            double dpix = Math.Round(width_px / width);
            double dpiy = Math.Round(height_px / diag);

            return new Point(dpix, dpiy);
        }

        // Returns the given DPI as a scale factor.
        public static Point DpiToScaleFactor(Point dpi)
        {
            Point factor = GetSystemDpi();
            // For example, 92 physical DPI against 96 system DPI gives about 0.96 on each axis.
            return new Point(dpi.X / factor.X, dpi.Y / factor.Y);
        }

        // Returns the screen-independent factor to scale your elements with.
        public static Point GetScreenIndependentScaleFactor(double diagonalScreenSize)
        {
            return DpiToScaleFactor(GetPhysicalDpi(diagonalScreenSize));
        }
    }
}
