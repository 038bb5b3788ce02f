using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Common part of all cutting plans: board data, strips with their pieces, the cut list and
    /// the head plans (Hauptplan, Querkopf, Laengskopf) a head plan is split into.
    /// </summary>
    public abstract class Plan : IPlan
    {
        private int? _bauteilAnzahl;

        protected Plan()
        {
            PlanGuid = Guid.NewGuid();
            Bauteilliste = new List<IBauteil>();
            SchnittList = new List<ISchnitt>();
            StreifenList = new List<IStreifen>();
            ComponentIDs = new List<int>();
            Rects = new List<IRechteck>();
            Components = new Dictionary<int, IBauteil>();
            MeasureCollection = new Collection<double>();
            StackedWorkflowPlanNumbers = new List<int>();
            Phasenparameter = new MA205();
            TurnTableSettings = new TurnTable();
        }

        /// <summary>
        /// Copies a plan: board data and cuts are copied, strips, pieces, components and head
        /// plans are shared with the source.
        /// </summary>
        protected Plan(IPlan p) : this()
        {
            if (p == null)
                return;
            PlanGuid = p.PlanGuid;
            Plattendaten = p.Plattendaten == null ? null : new MA200(p.Plattendaten);
            Techdaten = p.Techdaten;
            Phasenparameter = p.Phasenparameter == null ? new MA205() : new MA205(p.Phasenparameter);
            TurnTableSettings = p.TurnTableSettings == null ? new TurnTable() : new TurnTable(p.TurnTableSettings);
            BesaeumMasse = p.BesaeumMasse;
            Trennschnitt = p.Trennschnitt;
            Hauptplan = p.Hauptplan;
            Querkopf = p.Querkopf;
            Laengskopf = p.Laengskopf;
            Freischnitt = p.Freischnitt;
            First = p.First;
            Countdepth = p.Countdepth;
            WidthCanBeGreater = p.WidthCanBeGreater;
            PlanIsTensionfree = p.PlanIsTensionfree;
            WorkflowPlaene = p.WorkflowPlaene;
            IdenticalPlaene = p.IdenticalPlaene;
            WaitingPlans = p.WaitingPlans;
            StripeSidebySideCount = p.StripeSidebySideCount;
            StripeStackingCount = p.StripeStackingCount;
            AfterCutMeasure = p.AfterCutMeasure;
            WorkflowPlanNumber = p.WorkflowPlanNumber;
            if (p.Bauteilliste != null) Bauteilliste = new List<IBauteil>(p.Bauteilliste);
            if (p.SchnittList != null) SchnittList = p.SchnittList.Select(s => (ISchnitt)new Schnitt(s)).ToList();
            if (p.StreifenList != null) StreifenList = new List<IStreifen>(p.StreifenList);
            if (p.ComponentIDs != null) ComponentIDs = new List<int>(p.ComponentIDs);
            if (p.Rects != null) Rects = new List<IRechteck>(p.Rects);
            if (p.Components != null) Components = new Dictionary<int, IBauteil>(p.Components);
            if (p.MeasureCollection != null) MeasureCollection = new Collection<double>(p.MeasureCollection.ToList());
            if (p.StackedWorkflowPlanNumbers != null) StackedWorkflowPlanNumbers = new List<int>(p.StackedWorkflowPlanNumbers);
        }

        public Guid PlanGuid { get; set; }
        public IList<IBauteil> Bauteilliste { get; set; }
        public bool Freischnitt { get; set; }
        public IPlaene WorkflowPlaene { get; set; }
        public IPlaene IdenticalPlaene { get; set; }
        public IPlaene WaitingPlans { get; set; }
        public List<ISchnitt> SchnittList { get; set; }
        public List<IStreifen> StreifenList { get; set; }
        public IPlatte Plattendaten { get; set; }
        public IList<int> ComponentIDs { get; set; }
        public IList<IRechteck> Rects { get; set; }
        public ITechnologiedaten Techdaten { get; set; }
        public IPlan Hauptplan { get; set; }
        public IPlan Laengskopf { get; set; }
        public IPlan Querkopf { get; set; }
        public ITrennschnitt Trennschnitt { get; set; }
        public IDictionary<int, IBauteil> Components { get; set; }
        public bool First { get; set; }
        public int Countdepth { get; set; }
        public bool WidthCanBeGreater { get; set; }
        public int StripeSidebySideCount { get; set; }
        public int StripeStackingCount { get; set; }
        public Collection<double> MeasureCollection { get; set; }
        public double AfterCutMeasure { get; set; }
        public int WorkflowPlanNumber { get; set; }
        public List<int> StackedWorkflowPlanNumbers { get; set; }
        public IPhasenparameter Phasenparameter { get; set; }
        public ITrimMeasures BesaeumMasse { get; set; }
        public bool PlanIsTensionfree { get; set; }
        public ITurnTable TurnTableSettings { get; set; }

        /// <summary>
        /// Unless set, the number of pieces in the plan and its head plans.
        /// </summary>
        public int BauteilAnzahl
        {
            get { return _bauteilAnzahl ?? Pieces().Count(); }
            set { _bauteilAnzahl = value; }
        }

        public void AddSchnitt(ISchnitt schnitt)
        {
            if (SchnittList == null)
                SchnittList = new List<ISchnitt>();
            SchnittList.Add(schnitt);
        }

        public void AddSchnitt(double mass)
        {
            AddSchnitt(new Schnitt(mass));
        }

        public void AddStreifen(IStreifen streifen)
        {
            if (StreifenList == null)
                StreifenList = new List<IStreifen>();
            StreifenList.Add(streifen);
        }

        /// <summary>
        /// The first piece of this plan or its head plans whose guid list holds the guid, else
        /// the first of Rects, else null.
        /// </summary>
        public IRechteck GetRectanglebyGuid(Guid guid)
        {
            return Pieces().FirstOrDefault(r => r.guid != null && r.guid.Contains(guid))
                ?? Rects?.FirstOrDefault(r => r != null && r.guid != null && r.guid.Contains(guid));
        }

        /// <summary>
        /// Makes the plan ready to be cut again: no piece is done and no cut is printed.
        /// </summary>
        public void Reset()
        {
            foreach (IRechteck r in Pieces())
                r.Abgearbeitet = false;
            if (SchnittList != null)
                foreach (ISchnitt s in SchnittList)
                    s.IsPrinted = false;
        }

        public IBauteil GetComponentbyId(int id)
        {
            IBauteil bauteil = null;
            if (Components != null)
                Components.TryGetValue(id, out bauteil);
            return bauteil;
        }

        /// <summary>
        /// One pass of the plan is done: the stack just cut (at least one board) comes off the
        /// remaining quantity.
        /// </summary>
        public void PlanFinished()
        {
            if (Plattendaten == null)
                return;
            Plattendaten.Reststueck -= Math.Max(1, Plattendaten.Stapel);
        }

        /// <summary>
        /// Writes the plan in the order the plan file is read: board, phase and technology data,
        /// separating cut, then the strips of the head plans and of the plan itself, each strip
        /// followed by its pieces.
        /// </summary>
        public IList<string> Save(string delimiter, bool toInch = false)
        {
            List<string> lines = new List<string>();
            if (Plattendaten != null)
                lines.Add(Plattendaten.ToString(delimiter, toInch));
            if (Phasenparameter != null && Phasenparameter.ParamsValid)
                lines.Add(Phasenparameter.ToString(delimiter, toInch));
            if (Techdaten != null)
                lines.Add(Techdaten.ToString(delimiter, toInch));
            if (Trennschnitt != null)
                lines.Add(Trennschnitt.ToString(delimiter, toInch));
            foreach (IPlan sub in new[] { Querkopf, Laengskopf, Hauptplan })
            {
                if (sub != null && !ReferenceEquals(sub, this))
                    AddStrips(lines, sub.StreifenList, delimiter, toInch);
            }
            AddStrips(lines, StreifenList, delimiter, toInch);
            return lines;
        }

        private static void AddStrips(List<string> lines, IEnumerable<IStreifen> strips, string delimiter, bool toInch)
        {
            if (strips == null)
                return;
            foreach (IStreifen st in strips)
            {
                if (st.Streifendaten != null)
                    lines.Add(st.Streifendaten.ToString(delimiter, toInch));
                if (st.BauteilList != null)
                    lines.AddRange(st.BauteilList.Select(r => r.ToString(delimiter, toInch)));
            }
        }

        /// <summary>
        /// All pieces in the strips of this plan and of its head plans.
        /// </summary>
        protected IEnumerable<IRechteck> Pieces()
        {
            IEnumerable<IStreifen> strips = StreifenList ?? Enumerable.Empty<IStreifen>();
            foreach (IPlan sub in new[] { Querkopf, Laengskopf, Hauptplan })
            {
                if (sub != null && !ReferenceEquals(sub, this) && sub.StreifenList != null)
                    strips = strips.Concat(sub.StreifenList);
            }
            return strips.Where(s => s?.BauteilList != null).SelectMany(s => s.BauteilList).Where(r => r != null);
        }
    }
}
