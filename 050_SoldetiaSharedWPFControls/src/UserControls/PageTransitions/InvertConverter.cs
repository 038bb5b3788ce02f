using System;
using System.Globalization;
using System.Windows.Data;

namespace Soldetia.Shared.WPF.Controls.UserControls.PageTransitions
{
    // implement IValueConverter

    /*------------------------------
     * Explanation:
     * PageTransition.cs와 PageTransition.xaml에서 사용되는 IValueConvertor 구현입니다.
     * ------------------------------*/

    internal class InvertConverter : IValueConverter
    {
        // Converts Values.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Negates the bound value, e.g. 120 becomes -120. The unboxing cast means any input
            // other than a boxed double throws.
            return -(double)value;
        }


        // Does exactly Not Anything and throws exception
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only, so bindings using this converter must not write back.
            throw new NotSupportedException();
        }
    }
}
