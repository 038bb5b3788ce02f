/*
 * Checks three shared helpers with literal values: enum parsing by name, clamping to a range, and
 * unit conversion, so a change in limits or rounding shows up at once.
 */
using System;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Xunit;
using Assert = Xunit.Assert;

namespace Soldetia.Tests.Common
{
    public class CommonRootTests
    {
        [Fact]
        public void UnknownEnumTextThrowsInvalidOperation()
        {
            // The callers catch InvalidOperationException and log the unknown name.
            Assert.Throws<InvalidOperationException>(() => EnumUtil.GetEnumValue<BrandingType>("WithDescription"));
        }

        [Fact]
        public void RangeClampsToItsLimits()
        {
            // Values below 1000 clamp to 1000 and values above 20000 clamp to 20000. 1500 passes
            // unchanged, and the upper limit itself counts as inside.
            var range = Ranges.Create(1000, 20000);
            Assert.Equal(1000, range.Bound(5));
            Assert.Equal(20000, range.Bound(30000));
            Assert.Equal(1500, range.Bound(1500));
            Assert.True(range.Contains(20000));
        }

        [Fact]
        public void UnitConversionsGoThroughMillimetersAndMilliseconds()
        {
            var measureUnits = new MeasureUnits();
            // The last argument 9 compares to nine decimal places. 2500 mm is 2.5 m, 25.4 mm is
            // one imperial unit, and 5400000 ms is 1.5 h.
            Assert.Equal(2.5, measureUnits.ConvertFromMillimeter(2500, MeasureUnitType.Meter), 9);
            Assert.Equal(1.0, measureUnits.Convert(25.4, MeasureUnitType.Millimeter, MeasureUnitType.Imperial), 9);
            Assert.Equal(1.5, new TimeUnits().ConvertFromMilliseonds(5400000, TimeUnitType.Hour), 9);
            // Plan files written in inches: four digits.
            Assert.Equal(1.0, 25.4.Convert(4, true));
        }
    }
}
