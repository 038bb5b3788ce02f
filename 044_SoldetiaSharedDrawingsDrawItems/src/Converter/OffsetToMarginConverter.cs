/*
 * Builds a Thickness in which one side, chosen by the parameter L, T, R or B, is the bound value
 * pushed further from zero by an offset. All other sides stay 0. The multi-value Convert stores
 * its second value in an instance field and then runs the single-value Convert on the first value.
 * Because the offset is stored in the instance, a later one-value call reuses whatever offset an
 * earlier call on the same converter left.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Soldetia.Shared.Drawings.DrawItems.Converter
{
    /// <summary>
    /// Converts a offset to positive Margin.
    /// How to use this class:
    /// http://stackoverflow.com/questions/3000114/how-can-i-multiply-an-inputed-value-by-itself-in-wpf-using-a-converter
    /// </summary>
    public class OffsetToMarginConverter : IMultiValueConverter, IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness thickness = new Thickness();
            String paramStr     = parameter as string;
            // A boxed int or any other non-double counts as 0.
            double dval         = value is double ? (double)value : 0.0;
            
            // The offset changes sign for a negative value, so it follows the value's sign.
            // Example: offset 5 and value -10 gives -15 on every call.
            double offset = _offset;
            if (dval < 0.0)
                offset *= -1.0;

            // A null or unknown parameter returns an all-zero Thickness.
            if (paramStr != null)
            {
                switch (paramStr)
                {
                    case "L":   thickness.Left   = dval; thickness.Left   += offset; break;
                    case "T":   thickness.Top    = dval; thickness.Top    += offset; break;
                    case "R":   thickness.Right  = dval; thickness.Right  += offset; break;
                    case "B":   thickness.Bottom = dval; thickness.Bottom += offset; break;
                }
            }

            return thickness;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { return null; }

        #endregion

        #region IMultiValueConverter Members
        /// <summary>
        /// Read by the single-value Convert and written only when two or more values arrive. It
        /// starts at 0 and otherwise keeps the last written offset.
        /// </summary>
        private double _offset = 0.0;
      
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Handle null or not enough values given.
            if (values == null)
                return Convert(0.0, targetType, parameter, culture);

            if (values.Count() == 1)    // Scale 1
                return Convert(values[0], targetType, parameter, culture);
            
            // Values beyond the second are ignored, and a non-double second value resets the
            // offset to 0. An empty array reaches values[0] and throws.
            _offset = values[1] is double ? (double)values[1] : 0.0;
            return Convert(values[0], targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) { return null; }

        #endregion
    }
}
