using System;

namespace Soldetia.Shared.Common.Extensions
{
    public static class ConversionExtensionMethods
    {
        private const double MillimeterPerInch = 25.4;

        /// <summary>
        /// Millimetres to inches when <paramref name="toInch"/> is set, otherwise inches to
        /// millimetres; the result is rounded to <paramref name="decimals"/> places.
        /// </summary>
        public static double Convert(this double value, int decimals, bool toInch)
        {
            return Math.Round(toInch ? value / MillimeterPerInch : value * MillimeterPerInch, decimals);
        }
    }
}
