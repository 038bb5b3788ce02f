/*
 * Computes a line's angle in degrees from its horizontal and vertical extents, either from two
 * bound values or from two points.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Soldetia.Shared.Drawings.DrawItems.Converter
{
    public class LengthToAngleConverter : IMultiValueConverter
    {
        public static double AngleFromLength(double dx , double dy)
        {
            // Atan returns only -90 to 90 degrees, so a line pointing left gets the same angle as
            // one pointing right. dx 0 with positive dy gives 90, and dx and dy both 0 give NaN.
            return 180 * System.Math.Atan(dy / dx) / System.Math.PI;
        }

        public static double AngleFromPoint(Point pt1, Point pt2)
        {
            double dx = pt2.X - pt1.X, dy = pt2.Y - pt1.Y;
            return AngleFromLength(dx, dy);
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double r = 0;

            // A null array or any other count returns 0 degrees. Non-double entries throw on the
            // cast.
            if (values != null && values.Length == 2)
            {
                double dx = (double)values[0], dy = (double)values[1];
                r = AngleFromLength(dx, dy);
            }
            return r;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
