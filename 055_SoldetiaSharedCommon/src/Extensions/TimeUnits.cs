/*
 * Converts durations between seconds, minutes, hours and days by way of milliseconds: a value is
 * multiplied by its source unit's millisecond count, then divided by the target unit's count.
 * ValueToString expects milliseconds, not a value in the given unit, and formats with the current
 * culture.
 */
using System;
using System.Globalization;

namespace Soldetia.Shared.Common.Extensions
{
    /// <summary>
    /// Time units; the names are compared as text.
    /// </summary>
    public enum TimeUnitType
    {
        Second,
        Minute,
        Hour,
        Day
    }

    /// <summary>
    /// Conversions between time units, all through milliseconds.
    /// </summary>
    public class TimeUnits
    {
        public double Convert(double value, TimeUnitType from, TimeUnitType to)
        {
            // Example: 2 hours to minutes is 2 × 3,600,000 = 7,200,000 ms, and 7,200,000 / 60,000
            // = 120.
            return ConvertFromMilliseonds(ConvertToMilliseconds(value, from), to);
        }

        public double ConvertFromMilliseonds(double value, TimeUnitType to)
        {
            return value / MillisecondsPer(to);
        }

        public double ConvertToMilliseconds(double value, TimeUnitType from)
        {
            return value * MillisecondsPer(from);
        }

        /// <summary>
        /// A value in milliseconds as text in the given unit.
        /// </summary>
        public string ValueToString(double value, TimeUnitType unit)
        {
            return ConvertFromMilliseonds(value, unit).ToString("G", CultureInfo.CurrentCulture);
        }

        private static double MillisecondsPer(TimeUnitType type)
        {
            switch (type)
            {
                case TimeUnitType.Second:
                    return 1000.0;
                case TimeUnitType.Minute:
                    return 60.0 * 1000.0;
                case TimeUnitType.Hour:
                    return 3600.0 * 1000.0;
                case TimeUnitType.Day:
                    return 24.0 * 3600.0 * 1000.0;
                default:
                    // Reached only for a number outside the four named units, such as an integer
                    // cast to TimeUnitType.
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
