/*
 * Holds one cut: its level, total measure across parts, reference ids and guids, and flags for
 * chipping, rest, waste, tension-free cutting and printing. Three constructors build it empty,
 * from a measure, or as a copy. Each constructor gives the cut its own id and guid collections, so
 * two cuts never share them.
 */
using System;
using System.Collections.Generic;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Klasse um Geometrische Berechnungen am Plan zu erhalten
    /// </summary>
    public class Schnitt : ISchnitt
    {
        /// <summary>
        /// kopierender Konstruktor
        /// </summary>
        /// <param name="s">Schnitt welcher kopiert wird</param>
        public Schnitt(ISchnitt s)
        {
            // Copies every value except IsPrinted, which starts false on the copy; a null
            // collection on the source leaves the fresh empty one in place.
            level = s.level;
            Mass = s.Mass;
            IdList = new Dict();
            GuidList = new List<Guid>();
            Chipping = s.Chipping;
            ContainsRest = s.ContainsRest;
            if (s.IdList != null) { IdList = new Dict(s.IdList); }

            if (s.GuidList != null) { GuidList = new List<Guid>(s.GuidList); }
            TensionFreeCut = s.TensionFreeCut;
            Componentsfinished = s.Componentsfinished;
            ContainsWaste = s.ContainsWaste;
        }

        public int level { get; set; } //Schnittlevel -> steht nicht nur für seiten.. sondern je nach Art des Schnitts
        /// <summary>
        /// Gesamtmaß des Schnittes über alle BT.
        /// </summary>
        public double Mass { get; set; }

        public IList<Guid> GuidList { get; set; }
        public Dict IdList { get; set; }

        public bool TensionFreeCut { get; set; }

        public int Componentsfinished { get; set; }

        public bool Chipping { get; set; }
        public bool ContainsRest { get; set; }

        public bool ContainsWaste { get; set; }

        public bool IsPrinted { get; set; }

        /// <summary>
        /// Componentsfinished starts at 1 and level at 0. A null idList gives an empty list;
        /// otherwise the cut gets a separate copy of the given one.
        /// </summary>
        public Schnitt(double mass, Dict idList = null, bool chipping = false, bool containsrest = false, bool containswaste= false)
        {
            if (idList == null)
                IdList = new Dict();
            else
            {
                IdList = new Dict(idList);
            }
            GuidList = new List<Guid>();
            Mass = mass;
            Componentsfinished = 1;
            Chipping = chipping;
            ContainsRest = containsrest;
            ContainsWaste = containswaste;
        }
        /// <summary>
        /// Same defaults as the measure constructor, with Mass left at 0.
        /// </summary>
        public Schnitt()
        {
            IdList = new Dict();
            GuidList = new List<Guid>();
            TensionFreeCut = false;
            Componentsfinished = 1;
            Chipping = false;
            ContainsRest = false;
            ContainsWaste = false;
        }
    }
}
