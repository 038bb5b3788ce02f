namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Maße fpr den Besäumschnitt in oParams (Hauptplan und Kopfteil über 4 Achsen)
    /// </summary>
    public interface ITrimMeasures
    {
        /// <summary>
        /// Eight trim measures: four edges for the main plan and four for the head part.
        /// </summary>
        double BesMassHauptplanOben { get; set; }
        double BesMassHauptplanUnten { get; set; }
        double BesMassHauptplanLinks { get; set; }
        double BesMassHauptplanRechts { get; set; }
        double BesMassKopfteilOben { get; set; }
        double BesMassKopfteilUnten { get; set; }
        double BesMassKopfteilLinks { get; set; }
        double BesMassKopfteilRechts { get; set; }
        /// <summary>
        /// Reports whether the trim measures are in effect; what counts as use is up to the
        /// implementation.
        /// </summary>
        bool InUse();
    }

}
