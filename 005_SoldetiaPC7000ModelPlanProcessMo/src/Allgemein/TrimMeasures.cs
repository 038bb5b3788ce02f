/*
 * Holds eight measures, one for each side (Oben, Unten, Links, Rechts) of Hauptplan and of
 * Kopfteil, as get/set properties over backing fields. InUse reports whether any of them is set.
 * No setter checks its input, so negative or NaN values are stored as given.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel.Allgemein
{
    public class TrimMeasures : ITrimMeasures
    {
        private double _besMassHauptplanOben;
        public double BesMassHauptplanOben { get { return _besMassHauptplanOben; } set { _besMassHauptplanOben = value; } }
        private double _besMassHauptplanUnten;
        public double BesMassHauptplanUnten { get { return _besMassHauptplanUnten; } set { _besMassHauptplanUnten = value; } }
        private double _besMassHauptplanLinks;
        public double BesMassHauptplanLinks { get { return _besMassHauptplanLinks; } set { _besMassHauptplanLinks = value; } }
        private double _besMassHauptplanRechts;
        public double BesMassHauptplanRechts { get { return _besMassHauptplanRechts; } set { _besMassHauptplanRechts = value; } }
        private double _besMassKopfteilOben;
        public double BesMassKopfteilOben { get { return _besMassKopfteilOben; } set { _besMassKopfteilOben = value; } }
        private double _besMassKopfteilUnten;
        public double BesMassKopfteilUnten { get { return _besMassKopfteilUnten; } set { _besMassKopfteilUnten = value; } }
        private double _besMassKopfteilLinks;
        public double BesMassKopfteilLinks { get { return _besMassKopfteilLinks; } set { _besMassKopfteilLinks = value; } }
        private double _besMassKopfteilRechts;
        public double BesMassKopfteilRechts { get { return _besMassKopfteilRechts; } set { _besMassKopfteilRechts = value; } }

        /// <summary>
        /// Leaves all eight measures at 0, so InUse returns false until a setter puts in a positive
        /// value.
        /// </summary>
        public TrimMeasures()
        {

        }

        /// <summary>
        /// A measure counts only when it is strictly greater than zero. Zero, negative and NaN
        /// values are ignored, because any comparison with NaN is false. The order of the checks
        /// only decides where the method stops early, not the result. Example: all measures 0
        /// except BesMassKopfteilUnten at -2 gives false, and BesMassKopfteilRechts at 0.5 gives
        /// true.
        /// </summary>
        public bool InUse()
        {
            if (BesMassHauptplanLinks > 0)
                return true;
            if (BesMassHauptplanOben > 0)
                return true;
            if (BesMassHauptplanRechts > 0)
                return true;
            if (BesMassHauptplanUnten > 0)
                return true;
            if (BesMassKopfteilLinks > 0)
                return true;
            if (BesMassKopfteilOben > 0)
                return true;
            if (BesMassKopfteilRechts > 0)
                return true;
            if (BesMassKopfteilUnten > 0)
                return true;

            // Reached only when none of the eight measures is above zero.
            return false;
        }
    }
}
