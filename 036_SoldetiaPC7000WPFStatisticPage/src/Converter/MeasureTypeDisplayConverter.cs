/*
 * Builds read-only display text for a statistic value from the same four binding values as
 * MeasureTypeConverter. Time values are formatted by TimeUnits in minutes, distance values are
 * converted from millimeters to meters, and all other values are shown as a truncated integer.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.WPF.StatisticPage.Converter
{
	public class MeasureTypeDisplayConverter : IMultiValueConverter
	{
		private string _type = null;
		private TimeUnits _timeUnits = null;
		private MeasureUnits _measureUnits = null;

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			Double value = 0;
			if ((values != null) && (values.Count() == 4))
			{
				value = (values[0] as Double?) ?? 0;
				_type = values[1] as string;
				if (_type != null)
				{
					if (_type.Equals("" + TimeUnitType.Minute))
					{
						_timeUnits = values[3] as TimeUnits;
						if (_timeUnits != null)
						{
							// Unlike the editable converter, time values are not converted to
							// hours here; TimeUnits formats the raw value for the Minute unit.
							return _timeUnits.ValueToString(value, TimeUnitType.Minute);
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

			return "{0}".FormatWith((long)value);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
