/*
 * Halves a bound double value. ConvertBack is not supported, so bindings that use this converter
 * must be one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Soldetia.Shared.WPF.Controls.UserControls.PageTransitions
{
    public class CenterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An input of 300.0 gives 150.0. A non-double input, such as a boxed int, throws on
            // the cast.
            return (double)value / 2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
