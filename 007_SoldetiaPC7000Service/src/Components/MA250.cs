/*
 * Two sets of four trim measures, main and head, read in field order; Convert rescales all eight
 * in place.
 */
using System;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA250)]
    public class MA250 : Base
    {
        /// <summary>
        /// The main trim measures come first in the record, then the head ones; swapping the groups
        /// changes the file layout.
        /// </summary>
        public Double TrimMeasureMainLeft;
        public Double TrimMeasureMainRight;
        public Double TrimMeasureMainUp;
        public Double TrimMeasureMainDown;
        public Double TrimMeasureHeadLeft;
        public Double TrimMeasureHeadRight;
        public Double TrimMeasureHeadUp;
        public Double TrimMeasureHeadDown;
        /// <summary>
        /// Every field is replaced with the Convert extension's result for adp and convertToInch,
        /// so calling this twice converts values that are already converted.
        /// </summary>
        public override void Convert(int adp, bool convertToInch)
        {
            TrimMeasureMainLeft=TrimMeasureMainLeft.Convert(adp, convertToInch);
            TrimMeasureMainRight = TrimMeasureMainRight.Convert(adp, convertToInch);
            TrimMeasureMainUp = TrimMeasureMainUp.Convert(adp, convertToInch);
            TrimMeasureMainDown = TrimMeasureMainDown.Convert(adp, convertToInch);
            TrimMeasureHeadLeft = TrimMeasureHeadLeft.Convert(adp, convertToInch);
            TrimMeasureHeadRight = TrimMeasureHeadRight.Convert(adp, convertToInch);
            TrimMeasureHeadUp = TrimMeasureHeadUp.Convert(adp, convertToInch);
            TrimMeasureHeadDown = TrimMeasureHeadDown.Convert(adp, convertToInch);
        }
    }}
