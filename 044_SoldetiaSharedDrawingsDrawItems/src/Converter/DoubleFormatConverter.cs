/*
 * Formats numbers for WPF bindings. The single-value path rounds a double to a whole number. The
 * four-value path multiplies a length by a scan zoom and passes it through Ruler.DipToUnit. It
 * then returns the result as grouped text followed by the display unit's description.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Soldetia.Shared.Common;
using Soldetia.Shared.Drawings.DrawItems.Items;

namespace Soldetia.Shared.Drawings.DrawItems.Converter
{
    /// <summary>
    /// Rounds a double value, or formats a length with its display unit.
    /// </summary>
    public class DoubleFormatConverter : IMultiValueConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Math.Round without a mode rounds halves to even, so 2.5 gives 2 and 3.5 gives 4. A
            // value that is not a boxed double throws InvalidCastException.
            return System.Math.Round((double)value);
        }

        public object ConvertBack(object value, Type targetType,  object parameter, CultureInfo culture) { return null; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double val = 0;

            DisplayUnit displayUnit = DisplayUnit.Um;
            // A null array or any other count leaves val at 0 and the unit at Um. With this
            // pattern, zero formats as no digits, leaving only the space and the unit text.
            if (values != null && values.Length == 4)
            {
                Unit unit = (Unit)values[0];
                displayUnit = (DisplayUnit)values[1];
                int scanZoom = (int)values[2];
                // The zoom must be a boxed int or the cast throws. Example: 0.5 with zoom 4 passes
                // 2.0 to DipToUnit.
                val = Ruler.DipToUnit((double)values[3] * scanZoom, unit);
            }
            // The pattern groups thousands and keeps at most two decimals, using the current
            // culture. In en-US, 1234.567 becomes "1,234.57".
            return String.Format(CultureInfo.CurrentCulture, "{0:#,#.##} {1}", val, displayUnit.GetDescription());
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) { return null; }
    }
}
