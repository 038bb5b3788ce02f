/*
 * Turns a raw statistic value into editable text and back, choosing the conversion from the type
 * string in the second binding value. Convert stores the type and unit helpers in fields, and
 * ConvertBack relies on them, so ConvertBack scales correctly only after a Convert for the same
 * binding.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.WPF.StatisticPage.Converter
{

	public class MeasureTypeConverter : IMultiValueConverter
	{
    private string _type = null;
    private TimeUnits _timeUnits = null;
    private MeasureUnits _measureUnits = null;

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
      double value = 0;
      // Expects exactly four values: the number, the type string, a MeasureUnits and a TimeUnits;
      // anything else falls through to the integer text.
      if ((values != null) && (values.Count() == 4))
      {
				value = (values[0] as Double?) ?? 0;
				_type = values[1] as string;
				if (_type != null)
				{
					// "" + TimeUnitType.Minute yields the enum member's name, so this compares
					// against "Minute".
					if (_type.Equals("" + TimeUnitType.Minute))
					{
						_timeUnits = values[3] as TimeUnits;
						if (_timeUnits != null)
						{
							value = _timeUnits.ConvertFromMilliseonds(value, TimeUnitType.Hour);
							return "{0:G}".FormatWith(value);
						}
					}

					if (_type.Equals("" + MeasureUnitType.Kilometer))
					{
						_measureUnits = values[2] as MeasureUnits;
						if (_measureUnits != null)
						{
							value = _measureUnits.ConvertFromMillimeter(value, MeasureUnitType.Meter);
							 return "{0:G}".FormatWith(value);
						}
					}
				}
			}

      // The fallback truncates toward zero, so 12.7 becomes "12".
      return "{0}".FormatWith((long)value);
    }

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			var result = 0.0;
			double.TryParse((string) value, out result);
			if (_type != null)
			{
				if (_type.Equals("" + TimeUnitType.Minute) && (_timeUnits != null))
				{
					result = _timeUnits.ConvertToMilliseconds(result, TimeUnitType.Hour);
				}
				if (_type.Equals("" + MeasureUnitType.Kilometer) && (_measureUnits != null))
				{
					result = _measureUnits.ConvertToMillimeter(result, MeasureUnitType.Meter);
				}
			}
			return
				new object[]
			{
				result
			};
		}
	}
}
