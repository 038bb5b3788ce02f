/*
 * Stores the single measure of a length separating cut. It writes the tag followed by that
 * measure, inch-converted first when toInch is set.
 */
using System.Globalization;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Laengs-Trennschnitt (Laengskopf): the measure at which the board is separated.
    /// </summary>
    public class MA600 : ITrennschnitt
    {
        public MA600()
        {
        }

        public MA600(double mass)
        {
            Mass = mass;
        }

        public double Mass { get; set; }

        /// <summary>
        /// Applies the same rule as MA010.S, written out here.
        /// </summary>
        public string SMass(bool toInch = false) => toInch ? Mass.Convert(4, true).ToString(Rechteck.Nfi) : Mass.ToString(Rechteck.Nfi);

        /// <summary>
        /// Because nameof is used, renaming the class would also change the tag written to the
        /// file.
        /// </summary>
        public string ToString(string delimiter, bool toInch = false) => $"{nameof(MA600)}{delimiter}{SMass(toInch)}";
    }
}
