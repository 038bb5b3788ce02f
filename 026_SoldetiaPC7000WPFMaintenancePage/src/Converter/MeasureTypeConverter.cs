/*
 * Turns a numeric hour value and a TimeUnits object from a multi-binding into day text, and turns
 * edited text back into hours; ConvertBack relies on the TimeUnits stored by the last Convert
 * call.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.WPF.MaintenancePage.Converter
{
    public class MeasureTypeConverter : IMultiValueConverter
    {
        /// <summary>
        /// Set on each Convert call; if ConvertBack runs before any Convert, the day-to-hour step
        /// is skipped.
        /// </summary>
        private TimeUnits _timeUnits;
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double value = 0.0;
            if (values != null && values.Count() == 2)
            {
                // A first value that is not a double counts as 0.
                value = (values[0] as double?) ?? 0.0;
                _timeUnits = values[1] as TimeUnits;
                if (_timeUnits != null)
                {
                    value = _timeUnits.Convert(value, TimeUnitType.Hour, TimeUnitType.Day);
                    return "{0:F}".FormatWith(value);
                }                    
            }
            // Reached when there are not exactly two inputs or TimeUnits is missing; the cast
            // truncates, so 2.7 shows as "2".
            return "{0}".FormatWith((long) value);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            double tmpVal = 0;
            // Text that does not parse leaves tmpVal at 0.
            double.TryParse((string) value, out tmpVal);
            if (_timeUnits != null)
            {
                tmpVal = _timeUnits.Convert(tmpVal, TimeUnitType.Day, TimeUnitType.Hour);
            }
            return new object[] {tmpVal};
        }

        #endregion
    }
}
