/*
 * Halves a bound double value, the same as CenterConverter. ConvertBack is not supported, so
 * bindings must be one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Soldetia.Shared.WPF.Controls.UserControls.PageTransitions
{
    public class WidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An input of 300.0 gives 150.0. A null or non-double input throws on the cast.
            return (double) value/2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
