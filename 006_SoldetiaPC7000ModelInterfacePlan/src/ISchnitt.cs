using System;
using System.Collections.Generic;

namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Interface für Schnitt
    /// </summary>
    public interface ISchnitt
    {
        /// <summary>
        /// Nesting depth of the cut within the plan.
        /// </summary>
        int level { get; set; }
        /// <summary>
        /// Ein Schnitt hat immer ein Maß. Das ist die zentrale Information, die
        /// ein Schnitt enthält. Alle anderen Informationen müssen abgeleitet werden.
        /// </summary>
        double Mass { get; set; }
        /// <summary>
        /// Da nicht für jeden Schnitt bauteile vorgehalten werden müssen, wird ein Guid-System (statt Custom-Index)
        /// eingesetzt um zu gewährleisten, das ein Schnitt eindeutig mit den bauteilen markiert und weiterverarbeiten,
        /// bzw. Anzeigen werden kann.
        /// </summary>
        IList<Guid> GuidList { get; set; }
        /// <summary>
        /// Part counts per component Id for this cut; merging Dicts sums duplicates.
        /// </summary>
        Dict IdList { get; set; }
        bool TensionFreeCut { get; set; }
        /// <summary>
        /// A count of finished components, independent of the IdList totals.
        /// </summary>
        int Componentsfinished { get; set; }
        bool Chipping { get; set; }
        bool ContainsRest { get; set; }
        bool ContainsWaste { get; set; }
        bool IsPrinted { get; set; }
    }
}
