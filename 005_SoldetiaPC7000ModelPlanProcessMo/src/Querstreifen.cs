/*
 * Holds one cross strip: the strip data, which is never null because a missing MA400 is replaced
 * by a fresh one, and empty piece, Guid and id lists. Unlike QuerkopfStreifen, it fetches no saw
 * blade width and has no parameterless constructor.
 */
using System;
using System.Collections.Generic;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Cross strip (MA400) of a QuerstreifenHauptPlan, holding the MA4xxQ pieces.
    /// </summary>
    public class Querstreifen : IStreifen
    {
        public IList<Guid> GuidList { get; set; }
        public Dict IdList { get; set; }
        public IList<IRechteck> BauteilList { get; set; }
        public IStreifendaten Streifendaten { get; set; }

        public Querstreifen(MA400 streifendaten)
        {
            Streifendaten = streifendaten ?? new MA400();
            GuidList = new List<Guid>();
            IdList = new Dict();
            BauteilList = new List<IRechteck>();
        }

        public void AddBauteil(IRechteck rechteck)
        {
            if (BauteilList == null)
                BauteilList = new List<IRechteck>();
            BauteilList.Add(rechteck);
        }
    }
}
