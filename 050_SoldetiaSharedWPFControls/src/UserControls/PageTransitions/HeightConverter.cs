/*
 * Quarters a bound double value. ConvertBack is not supported, so bindings that use this converter
 * must be one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Soldetia.Shared.WPF.Controls.UserControls.PageTransitions
{
    public class HeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An input of 400.0 gives 100.0. A non-double input, such as a boxed int, throws on
            // the cast.
            return (double)value / 4;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
