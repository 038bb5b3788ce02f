/*
 * Turns a bound remaining quantity into a background brush for WPF bindings: red for zero, white
 * otherwise.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Soldetia.PC7000.WPF.PlanProcessPage.Converter {
    public class RemainQuantityBackgroundConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Anything not a boxed Int32, such as null or a string, counts as 0 and so gives red.
            return (((value is Int32) ? (Int32)value : 0) == 0) ? new SolidColorBrush(Colors.Red) : new SolidColorBrush(Colors.White);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return null;
        }
    }
}
