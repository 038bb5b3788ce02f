/*
 * Record with material data, sheet size, quantities, four trim measures and a saw blade width,
 * read by FileHelpers in field order; the last three fields are optional. Convert rescales the
 * size, the trims and the blade width in place and leaves thickness and counts untouched.
 */
using System;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using FileHelpers;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA200)]
    public class MA200 : Base
    {
        public String MaterialCode;
        public Double Thickness;
        public String Description;
        public String Description2;
        public Double Length;
        public Double Width;
        public Int32 TargetQuantity;
        public Int32 RemainingQuantity;
        public Int32 Stack;
        public Double TrimMeasureLeft;
        public Double TrimMeasureRight;
        public Double TrimMeasureUp;
        public Double TrimMeasureDown;
        public Double SawbladeWidth;

        /// <summary>
        /// The optional fields stay at the end, so a record may end after SawbladeWidth.
        /// </summary>
        [FieldOptional]
        public Int32 CuttingPlanNumber;
        [FieldOptional]
        public String MaterialGroup;
        [FieldOptional]
        public String ExtensionData;          

        /// <summary>
        /// Each value is overwritten with the extension's result, so a second call converts again;
        /// Thickness is not rescaled here.
        /// </summary>
        public override void Convert(int adp, bool convertToInch)
        {

            Length = Length.Convert(adp, convertToInch);
            Width = Width.Convert(adp, convertToInch);
            TrimMeasureLeft = TrimMeasureLeft.Convert(adp, convertToInch);
            TrimMeasureRight = TrimMeasureRight.Convert(adp, convertToInch);
            TrimMeasureUp = TrimMeasureUp.Convert(adp, convertToInch);
            TrimMeasureDown = TrimMeasureDown.Convert(adp, convertToInch);
            SawbladeWidth = SawbladeWidth.Convert(adp, convertToInch);
        }
    }}
