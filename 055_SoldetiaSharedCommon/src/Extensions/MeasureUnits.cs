using System;
using System.Collections.Generic;

namespace Soldetia.Shared.Common.Extensions
{
    /// <summary>
    /// Length units. Metric and Imperial are the unit systems the screens offer; some screens set
    /// Millimeter/Inch and others test for Metric, so they are the same values. The names of Meter
    /// and Kilometer are compared as text.
    /// </summary>
    public enum MeasureUnitType
    {
        Millimeter = 0,
        Inch = 1,
        Meter = 2,
        Kilometer = 3,
        Metric = Millimeter,
        Imperial = Inch
    }

    /// <summary>
    /// One length unit: its abbreviation and the digits shown after the decimal point (ADP).
    /// </summary>
    public class MeasureUnit
    {
        public MeasureUnit(MeasureUnitType type, string abbreviation, string shortName, int adp)
        {
            Type = type;
            Abbreviation = abbreviation;
            ShortName = shortName;
            ADP = adp;
        }

        public MeasureUnitType Type { get; }

        public string Abbreviation { get; }

        public string ShortName { get; }

        public int ADP { get; set; }
    }

    /// <summary>
    /// The length units and the conversions between them, all through millimeters.
    /// </summary>
    public class MeasureUnits
    {
        private readonly Dictionary<MeasureUnitType, MeasureUnit> _units = new Dictionary<MeasureUnitType, MeasureUnit>
        {
            { MeasureUnitType.Millimeter, new MeasureUnit(MeasureUnitType.Millimeter, "mm", "mm", 1) },
            { MeasureUnitType.Inch, new MeasureUnit(MeasureUnitType.Inch, "in", "in", 3) },
            { MeasureUnitType.Meter, new MeasureUnit(MeasureUnitType.Meter, "m", "m", 3) },
            { MeasureUnitType.Kilometer, new MeasureUnit(MeasureUnitType.Kilometer, "km", "km", 3) }
        };

        public MeasureUnit this[MeasureUnitType type]
        {
            get { return _units[type]; }
        }

        public double Convert(double value, MeasureUnitType from, MeasureUnitType to)
        {
            return ConvertFromMillimeter(ConvertToMillimeter(value, from), to);
        }

        public double ConvertFromMillimeter(double value, MeasureUnitType to)
        {
            return value / MillimetersPer(to);
        }

        public double ConvertToMillimeter(double value, MeasureUnitType from)
        {
            return value * MillimetersPer(from);
        }

        private static double MillimetersPer(MeasureUnitType type)
        {
            switch (type)
            {
                case MeasureUnitType.Millimeter:
                    return 1.0;
                case MeasureUnitType.Inch:
                    return 25.4;
                case MeasureUnitType.Meter:
                    return 1000.0;
                case MeasureUnitType.Kilometer:
                    return 1000000.0;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
