using System;
using System.Collections.Generic;

namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Interface für eine Ansammlung aus Bauteilen und dazugehörigen Plänen.
    /// <para>
    ///     Dieses Interface verwaltet den Aktuelle Plan (<see cref="AktPlanNr"/>) sowie die Bearbeitung dieses Plans (<see cref="AktSchnittNr"/>).
    ///     Alle Pläne, die im Aktuellen Arbeitsgang benötigt werden, werden in dieser Klasse geladen. Außerdem sind hier die<see cref="Components"/>
    ///     enthalten und Informationen über die aktuell geladene Datei<see cref="Info"/>.
    /// </para>
    /// </summary>
    public interface IPlaene
    {
        /// <summary>
        /// Aktuelle Plannummer
        /// </summary>
        int AktPlanNr { get; set; }
        /// <summary>
        /// Aktuelles Schnitt
        /// </summary>
        int AktSchnittNr { get; set; }
        /// <summary>
        /// Sägeblattbreite in Millimetern
        /// </summary>
        double SawBladeWidth { get; set; }
        /// <summary>
        /// verwaltet alle Bauteile die im aktuellen geladene File enthalten sind
        /// </summary>
        IDictionary<int, IBauteil> Components { get; set; }
        /// <summary>
        /// Informationen über das aktuell geladene File
        /// </summary>
        IDateiInfo Info { get; set; }
        /// <summary>
        /// findet einen identischen Plan
        /// </summary>
        IPlan FindIdentic(IPlan p);
        /// <summary>
        /// Die Liste aller Pläne im Gesamtpaket
        /// </summary>
        List<IPlan> PlanList { get; set; }
        /// <summary>
        /// Fügt einen Plan zum <see cref="PlanList"/> hinzu
        /// </summary>
        /// <param name="plan">Plan</param>
        void AddPlan(IPlan plan);
        /// <summary>
        /// Wechselt zum nächsten Plan
        /// </summary>
        /// <param name="plannr">Plannummer auf die gewechselt werden soll</param>
        /// <param name="wrappedToStart">Wird true, wenn der letzte Schnitt des letzten Plans überschritten ist und die Position auf den Anfang zurückspringt, sonst false</param>
        void Fwd(int plannr, ref bool wrappedToStart);
        /// <summary>
        /// Geht zurück auf einen vorherigen Plan
        /// </summary>
        /// <param name="plannr">Plannummer auf die zurück gewechselt werden soll</param>
        void Rwd(int plannr);
        /// <summary>
        /// ermittelt das zu sägende Maß im aktuell geladenen Plan
        /// </summary>
        /// <param name="plannr">die aktuelle Plannummer</param>
        double CuttingMeasure(int plannr);
        /// <summary>
        /// ermittelt das zu sägende Maß im VERARBEITETEM Plan
        /// </summary>
        /// <param name="plannr">die aktuelle Plannummer</param>
        double SimulatedCuttingMeasure(int plannr);
        /// <summary>
        /// holt das Rechteck anhand der übergebenen Guid
        /// </summary>
        /// <param name="guid">Rechteckkomponente die aus der GUID ermittelt wird</param>
        /// <returns>a concrete Rechteck</returns>
        IRechteck GetRechteck(Guid guid);
        /// <summary>
        /// Writes all plans with the given delimiter to pathName.
        /// </summary>
        void Save(string delimiter, string pathName);
        /// <summary>
        /// Anzahl der Teile im aktuellen Plan
        /// </summary>
        /// <param name="currentPlan">Aktueller Plan</param>
        /// <param name="automaticPlanCount">Berücksichtigung der benutzerdefinierte Anzahl</param>
        /// <param name="offset">Differenz der Teile im aktuellen und gewünschten Plan</param>
        int GetCountOfPlates(int currentPlan, bool automaticPlanCount, int offset);
        /// <summary>
        /// Stellt sicher, dass das Bombieren nach dem letzten Arbeitsplan gesperrt wird
        /// Im letzten Plan ist ein nachträgliches Bombieren möglich.
        /// Wenn der Bediener Pläne nachbombieren möchte, muß ein Dialog angezeigt werden
        /// der nachfragt, ob alle Pläne nachbombiert werden sollen.
        /// </summary>
        /// <param name="currentPlan">Aktueller Plan</param>
        /// <param name="automaticPlanCount">Berücksichtigung der benutzerdefinierte Anzahl</param>
        /// <param name="offset">Differenz der Teile im aktuellen und gewünschten Plan</param>
        bool CanFeedProcessed(int currentPlan, bool automaticPlanCount, int offset);
        /// <summary>
        /// Ermöglicht das Zurücksetzen des Plans für den MainController
        /// </summary>
        IPlan OriginalPlanForChipping { get; set; }
        /// <summary>
        /// Cross-saw axis values belong to the whole plan collection, not to a single plan.
        /// </summary>
        IQuersaegeDaten CrossSawAxisValues { get; set; }
    }
}
