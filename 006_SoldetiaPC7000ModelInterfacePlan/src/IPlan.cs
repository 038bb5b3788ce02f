using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Interface für einen Arbeitsplan
    /// </summary>
    public interface IPlan
    {
        /// <summary>
        /// Jeder Plan hat eine eigene Id.
        /// </summary>
        Guid PlanGuid { get; set; }
        /// <summary>
        /// Eine Bauteilliste enthält die Menge der definierten Bauteile
        /// für einen Plan.
        /// </summary>
        IList<IBauteil> Bauteilliste { get; set; }
        /// <summary>
        /// Together with StreifenList and the head-plan links below, this describes how the plate
        /// is split into strips.
        /// </summary>
        bool Freischnitt { get; set; }
        /// <summary>
        /// Links back to plan collections; these references may form cycles with IPlaene.PlanList,
        /// so recursive traversal needs a guard.
        /// </summary>
        IPlaene WorkflowPlaene { get; set; }
        IPlaene IdenticalPlaene { get; set; }
        IPlaene WaitingPlans { get; set; }
        /// <summary>
        /// Eine Liste aller Schnitte in diesem Plan.
        /// Die Liste ist nach Schnitten in aufsteigender Reihenfolge sortiert.
        /// </summary>
        List<ISchnitt> SchnittList { get; set; }
        /// <summary>
        /// Each strip carries its own Streifendaten and Dict of part counts.
        /// </summary>
        List<IStreifen> StreifenList { get; set; }
        /// <summary>
        /// Ein Sammelobjekt für Plattendaten
        /// </summary>
        IPlatte Plattendaten { get; set; }
        /// <summary>
        /// Liste der Bauteilenummern in jedem Plan
        /// </summary>
        IList<int> ComponentIDs { get; set; }
        /// <summary>
        /// Ruft alle rechtecke im aktuellen Plan ab.
        /// </summary>
        IList<IRechteck> Rects { get; set; }
        /// <summary>
        /// Schnitt der Schnittliste hinzufügen
        /// </summary>
        /// <param name="schnitt">Schnitt der der Schnittliste hinzugefügt werden soll</param>
        void AddSchnitt(ISchnitt schnitt);
        /// <summary>
        /// Convenience overload that adds a cut known only by its measure.
        /// </summary>
        void AddSchnitt(double mass);
        /// <summary>
        /// Streifen der Streifenliste hinzufügen
        /// </summary>
        /// <param name="streifen">Streifen der der Schnittliste hinzugefügt werden soll</param>
        void AddStreifen(IStreifen streifen);
        /// <summary>
        /// Instanz von Technologiedaten
        /// </summary>
        ITechnologiedaten Techdaten { get; set; }
        /// <summary>
        /// Hauptplan, Laengskopf and Querkopf reference further IPlan instances of the same type.
        /// </summary>
        IPlan Hauptplan { get; set; }
        IPlan Laengskopf { get; set; }
        IPlan Querkopf { get; set; }
        ITrennschnitt Trennschnitt { get; set; }
        IRechteck GetRectanglebyGuid(Guid guid);
        void Reset();
        /// <summary>
        /// Keyed by component Id, matching the keys of the Dict part counts.
        /// </summary>
        IDictionary<int, IBauteil> Components { get; set; }
        bool First { get; set; }
        int Countdepth { get; set; }
        bool WidthCanBeGreater { get; set; }
        IBauteil GetComponentbyId(int id);
        void PlanFinished();
        /// <summary>
        /// Returns one line per entry; toInch switches measure output from millimetres to inches.
        /// </summary>
        IList<string> Save(string delimiter, bool toInch = false);
        /// <summary>
        /// Counts of strips cut side by side and stacked, respectively.
        /// </summary>
        int StripeSidebySideCount { get; set; }
        int StripeStackingCount { get; set; }
        Collection<double> MeasureCollection { get; set; }
        /// <summary>
        /// Stores the measure for alignment after the plan has been cut
        /// only used in strip cutting mode
        /// </summary>
        double AfterCutMeasure { get; set; }
        /// <summary>
        /// Assigns a workflow plan number to the plan.
        /// <para>
        /// After the main plan was sliced into a number of plans in the optimzer, these parts can be stacked again and 
        /// assigned to one original plan number. 
        /// </para><para>
        /// This assigned plan number is used in the machine for processing.
        /// </para>
        /// </summary>
        int WorkflowPlanNumber { get; set; }
        /// <summary>
        /// used for the plans that are assigned to the same workflow number
        /// </summary>
        List<int> StackedWorkflowPlanNumbers { get; set; }
        IPhasenparameter Phasenparameter { get; set; }
        /// <summary>
        /// Besäummasse die am Rand der durch die Optimierung erzeugten Pläne abgesäumt werden
        /// </summary>
        ITrimMeasures BesaeumMasse { get; set; }
        /// <summary>
        /// Stored separately from Bauteilliste.Count, so the two can differ.
        /// </summary>
        int BauteilAnzahl { get; set; }
        /// <summary>
        /// true: this plan is for preparing a blank plate for re-cut afgter processing
        /// </summary>
        bool PlanIsTensionfree { get; set; }
        /// <summary>
        /// TurntableSettings contains diverse information on handling turntable and measuring LC 
        /// </summary>
        ITurnTable TurnTableSettings { get; set; }
    }
}
