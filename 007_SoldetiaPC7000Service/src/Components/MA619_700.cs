/*
 * MA619 reuses MA310 unchanged; MA700 reads a single stripe width and rescales it in Convert.
 */
using System;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    /// <summary>
    /// This class is registered under the MA619 label.
    /// </summary>
    [FactoryLabel(Types.MA619)]
    public class MA619 : MA310
    {
    }

    [FactoryLabel(Types.MA700)]
    public class MA700 : Base
    {
        public Double StripeWidth;
        /// <summary>
        /// Unlike MA300, there is no freecut width, so only this one value is rescaled.
        /// </summary>
        public override void Convert(int adp, bool convertToInch)
        {
            StripeWidth = StripeWidth.Convert(adp, convertToInch);
        }
    }}
