/*
 * Record with a stripe width and an optional freecut width, which reads as 0 when empty; Convert
 * rescales both. MA400 and MA600 derive from it.
 */
using System;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using FileHelpers;
namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA300)]
    public class MA300 : Base
    {
        public Double StripeWidth;
        [FieldOptional]
        [FieldNullValue(typeof(double), "0")]
        public Double FreecutWidth;

        public override void Convert(int adp, bool convertToInch)
        {
            StripeWidth = StripeWidth.Convert(adp, convertToInch);
            FreecutWidth = FreecutWidth.Convert(adp, convertToInch);
        }
    }}
