/*
 * Six numeric settings read in field order by FileHelpers. Each has FieldNullValue, so an empty
 * value becomes 0. No Convert override is declared, so this class does not rescale these values.
 */
using System;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA220)]
    public class MA220 : Base
    {
        [FileHelpers.FieldNullValue(typeof(Double), "0")] public Double NumberOfRevolutionsSB;
        [FileHelpers.FieldNullValue(typeof(Double), "0")] public Double NumberOfRevolutionsVRS;
        [FileHelpers.FieldNullValue(typeof(Double), "0")] public Double FeedSW;
        [FileHelpers.FieldNullValue(typeof(Double), "0")] public Double PressureDB;
        [FileHelpers.FieldNullValue(typeof(Double), "0")] public Double PressurePK;
        [FileHelpers.FieldNullValue(typeof(Double), "0")] public Double PressureAP;
    }
}
