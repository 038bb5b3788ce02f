/*
 * Extension methods that map between physical coordinates and view coordinates through a
 * FieldOfView. Positions divide by PixelSizeOrigin to reach pixels, subtract the Rect origin, then
 * multiply by Scaling. Sizes skip the origin offset and divide by PixelSizeScreen instead. Each
 * view-to-physical method undoes these steps in reverse order. The Rect overloads convert X, Y,
 * Width and Height independently.
 */
using System.Windows;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;

namespace Soldetia.Shared.Drawings.DrawItems.Converter
{
    public static class FOVConverter
    {
        public static double ConvertPhysicalXToView(this double x, FieldOfView fov)
        {
            // Example: x 100, PixelSizeOrigin.X 2, Rect.X 10 and Scaling 3 give (50 - 10) * 3 =
            // 120. A zero pixel size yields infinity or NaN rather than an exception.
            return (x / fov.PixelSizeOrigin.X - fov.Rect.X) * fov.Scaling;
        }

        public static double ConvertPhysicalYToView(this double y, FieldOfView fov)
        {
            return (y / fov.PixelSizeOrigin.Y - fov.Rect.Y) * fov.Scaling;
        }

        public static double ConvertPhysicalWidthToView(this double width, FieldOfView fov)
        {
            // A length does not depend on where the view starts, so Rect is not used. The matching
            // inverse below also uses PixelSizeScreen.
            return (width / fov.PixelSizeScreen.Width) * fov.Scaling;
        }

        public static double ConvertPhysicalHeightToView(this double height, FieldOfView fov)
        {
            return (height / fov.PixelSizeScreen.Height) * fov.Scaling;
        }

        public static double ConvertViewXToPhysical(this double x, FieldOfView fov)
        {
            // Inverse of the X mapping. Tracing the example above, 120 / 3 + 10 = 50, and 50 * 2 =
            // 100.
            return (x / fov.Scaling + fov.Rect.X) * (fov.PixelSizeOrigin.X);
        }

        public static double ConvertViewYToPhysical(this double y, FieldOfView fov)
        {
            return (y / fov.Scaling + fov.Rect.Y) * (fov.PixelSizeOrigin.Y);
        }

        public static double ConvertViewWidthToPhysical(this double width, FieldOfView fov)
        {
            return (width / fov.Scaling) * fov.PixelSizeScreen.Width;
        }

        public static double ConvertViewHeightToPhysical(this double height, FieldOfView fov)
        {
            return (height / fov.Scaling) * fov.PixelSizeScreen.Height;
        }

        public static Rect ConvertViewToPhysical(this Rect rcView, FieldOfView fov)
        {
            double x = rcView.X.ConvertViewXToPhysical(fov);
            double y = rcView.Y.ConvertViewYToPhysical(fov);
            double w = rcView.Width.ConvertViewWidthToPhysical(fov);
            double h = rcView.Height.ConvertViewHeightToPhysical(fov);
            // The Rect constructor throws ArgumentException for a negative width or height, which
            // a negative Scaling or pixel size would produce.
            return new Rect(x, y, w, h);
        }

        public static Rect ConvertPhysicalToView(this Rect rcPhysical, FieldOfView fov)
        {
            double x = rcPhysical.X.ConvertPhysicalXToView(fov);
            double y = rcPhysical.Y.ConvertPhysicalYToView(fov);
            double w = rcPhysical.Width.ConvertPhysicalWidthToView(fov);
            double h = rcPhysical.Height.ConvertPhysicalHeightToView(fov);
            return new Rect(x, y, w, h);
        }
    }
}
