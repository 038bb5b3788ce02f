/*
 * Formats the area of a rectangle or ellipse from six bound values: unit, display unit, scan zoom,
 * width, height and shape type. Width and height are each multiplied by the zoom and passed
 * through Ruler.DipToUnit. They are then multiplied together, or used as ellipse diameters.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Soldetia.Shared.Common;
using Soldetia.Shared.Drawings.DrawItems.Adorners;
using Soldetia.Shared.Drawings.DrawItems.Items;

namespace Soldetia.Shared.Drawings.DrawItems.Converter
{
    [ValueConversion(typeof(double[]), typeof(string))]
    public class LengthToAreaConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double area = 0.0;
            DisplayUnit displayUnit = DisplayUnit.Um;
            // A null array or any other count formats an area of 0 in Um.
            if (values != null && values.Length == 6)
            {
                Unit unit = (Unit)values[0];
                displayUnit = (DisplayUnit)values[1];

                // Calculate dip from type
                int scanZoom = (int)values[2];
                double dipX = Ruler.DipToUnit((double)values[3] * scanZoom, unit);
                double dipY = Ruler.DipToUnit((double)values[4] * scanZoom, unit);
                AreaContent.MType type = AreaContent.MType.Rectangle;
                // A sixth value that cannot be unboxed as MType is ignored, and the shape stays
                // Rectangle instead of the call failing.
                try
                {
                    type = (AreaContent.MType)values[5];
                }
                catch (Exception) { }

                // Width and height act as diameters. Example: 4 by 2 gives 2 * 1 * π ≈ 6.28 for an
                // ellipse, and 8 for a rectangle.
                if (type == AreaContent.MType.Ellipse) 
                    area = (dipX / 2) * (dipY / 2 ) * System.Math.PI;
                else
                    area = dipX * dipY;
            }

            // The superscript two is appended after the unit description, using the same grouping
            // pattern as the length text.
            return String.Format(CultureInfo.CurrentCulture, "{0:#,#.##} {1}", area, displayUnit.GetDescription()) + "²";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
