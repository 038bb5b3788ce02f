using System;
using System.Collections.Generic;
using System.Linq;

using GalaSoft.MvvmLight.Messaging;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Strip of a main plan (MA300) with its MA3xx pieces.
    /// </summary>
    public class HauptplanStreifen : IStreifen
    {
        private double _sawbladewidth;
        public IList<Guid> GuidList { get; set; }
        public Dict IdList { get; set; }
        public IList<IRechteck> BauteilList { get; set; }
        public IStreifendaten Streifendaten { get; set; }
        public double MaxWidth { get; set; }

        public HauptplanStreifen() : this((MA300)null)
        {
        }

        /// <summary>
        /// A null streifendaten gives an empty MA300 that the caller fills in.
        /// </summary>
        public HauptplanStreifen(MA300 streifendaten)
        {
            Messenger.Default.Send(new NotificationMessageAction<double>("GetSawbladeWidth", (value) => { _sawbladewidth = value; }));
            Streifendaten = streifendaten ?? new MA300();
            GuidList = new List<Guid>();
            IdList = new Dict();
            BauteilList = new List<IRechteck>();
        }

        /// <summary>
        /// Copies the lists; the pieces themselves are shared with the caller's list.
        /// </summary>
        public HauptplanStreifen(MA300 streifendaten, IList<Guid> guidList, IList<IRechteck> bauteilList, Dict idList)
            : this(streifendaten == null ? null : new MA300(streifendaten))
        {
            GuidList = guidList == null ? new List<Guid>() : new List<Guid>(guidList);
            IdList = idList == null ? new Dict() : new Dict(idList);
            BauteilList = bauteilList == null ? new List<IRechteck>() : new List<IRechteck>(bauteilList);
        }

        /// <summary>
        /// Turns any strip into a main plan strip: the widths, lists and each piece are copied,
        /// a piece of another family becoming the MA3xx of the same level. With quer the
        /// pieces come from cross strips (MA4xx), whose file rows give the width before the
        /// length.
        /// </summary>
        public HauptplanStreifen(IStreifen streifen, bool quer)
            : this(new MA300(streifen.Streifendaten.Streifenbreite, streifen.Streifendaten.Freischnittbreite), streifen.GuidList, null, streifen.IdList)
        {
            foreach (IRechteck item in streifen.BauteilList)
                BauteilList.Add(RechteckLage.AsMainPiece(item));
        }

        public void AddBauteil(IRechteck rechteck)
        {
            if (BauteilList == null)
                BauteilList = new List<IRechteck>();
            BauteilList.Add(rechteck);
        }

        /// <summary>
        /// Zuordnung des IRechteck zu Streifen (MA311, MA319, MA321 oder MA331)
        /// </summary>
        public void AddOptimizationRect(double width, double height, int id, string description, Guid guid, int idCount = 1)
        {
            MaxWidth = Streifenteile.AddOptimizationRect<MA311, MA319, MA321, MA331>(this, MaxWidth, _sawbladewidth, width, height, id, description, guid, idCount);
        }
    }
}
