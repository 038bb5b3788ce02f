/*
 * Maps a SelectionType value to a bool for a WPF binding: the result is true only when the value
 * equals the enum member picked by the string converter parameter. Converting back always returns
 * null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Soldetia.PC7000.WPF.MiterCutsPage.ViewModel;

namespace Soldetia.PC7000.WPF.MiterCutsPage.Converter
{
    public class SelectionConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-SelectionType value becomes None, which matches no case below, so the
            // result is false.
            var selectionType = (value as SelectionType?).GetValueOrDefault();
            var selectionParameter = parameter as string;

            if (selectionParameter != null)
            {
                // Matching is exact and case-sensitive; e.g. "beta" with BetaValue gives true, but
                // with BetaValueLocked it gives false.
                switch (selectionParameter)
                {
                    case "A":
                        {
                            return selectionType == SelectionType.AValue;
                        }
                    case "B":
                        {
                            return selectionType == SelectionType.BValue;
                        }
                    case "beta":
                        {
                            return selectionType == SelectionType.BetaValue;
                        }
                }
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
