/*
 * Stores the single measure of a cross separating cut and writes the tag followed by that measure.
 * This mirrors MA600 except for the record name.
 */
using System.Globalization;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Quer-Trennschnitt (Querkopf): the measure at which the board is separated.
    /// </summary>
    public class MA700 : ITrennschnitt
    {
        public MA700()
        {
        }

        public MA700(double mass)
        {
            Mass = mass;
        }

        public double Mass { get; set; }

        /// <summary>
        /// Uses the same formatting rule as MA010.S and MA600.SMass.
        /// </summary>
        public string SMass(bool toInch = false) => toInch ? Mass.Convert(4, true).ToString(Rechteck.Nfi) : Mass.ToString(Rechteck.Nfi);

        /// <summary>
        /// The tag comes from nameof, so renaming the class would change the written record name.
        /// </summary>
        public string ToString(string delimiter, bool toInch = false) => $"{nameof(MA700)}{delimiter}{SMass(toInch)}";
    }
}
