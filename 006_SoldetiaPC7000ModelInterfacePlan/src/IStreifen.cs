using System;
using System.Collections.Generic;

namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    public interface IStreifen 
    {
        /// <summary>
        /// diese Liste enhält die Bauteile aus jedem Streifen
        /// </summary>
        IList<IRechteck> BauteilList { get; set; }
        /// <summary>
        /// Holds the strip width and the free-cut width for this strip.
        /// </summary>
        IStreifendaten Streifendaten { get; set; }
        /// <summary>
        /// Fügt das Rechteck der BauteilListe hinzu.
        /// </summary>
        /// <param name="rechteck">rechteck</param>
        void AddBauteil(IRechteck rechteck);
        /// <summary>
        /// diese Liste enhält die Bauteilnummern jedes Streifen
        /// </summary>
        IList<Guid> GuidList { get; set; }
        /// <summary>
        /// Part counts per component Id in the strip; summing the values gives the total parts via
        /// CountIDs.
        /// </summary>
        Dict IdList { get; set; }
    }
}
