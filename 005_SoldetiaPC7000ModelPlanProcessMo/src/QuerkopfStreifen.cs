/*
 * Collects the pieces of one cross head strip: the strip data (a fresh MA400 when none is given),
 * the piece list and the Guid and id lists. The saw blade width is fetched once at construction.
 * AddOptimizationRect hands the strip, its running MaxWidth and that width to Streifenteile, with
 * MA411, MA419, MA421 and MA431 as the kinds a rectangle can become.
 */
using System;
using System.Collections.Generic;

using GalaSoft.MvvmLight.Messaging;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Strip of a cross head (MA400) with its MA4xx pieces.
    /// </summary>
    public class QuerkopfStreifen : IStreifen
    {
        /// <summary>
        /// Stays 0 unless a recipient of the GetSawbladeWidth message runs the callback during
        /// construction; only that callback ever sets it.
        /// </summary>
        private double _sawbladewidth;
        public IList<Guid> GuidList { get; set; }
        public Dict IdList { get; set; }
        public IList<IRechteck> BauteilList { get; set; }
        public IStreifendaten Streifendaten { get; set; }
        public double MaxWidth { get; set; }

        public QuerkopfStreifen() : this(null)
        {
        }

        public QuerkopfStreifen(MA400 streifendaten)
        {
            Messenger.Default.Send(new NotificationMessageAction<double>("GetSawbladeWidth", (value) => { _sawbladewidth = value; }));
            Streifendaten = streifendaten ?? new MA400();
            GuidList = new List<Guid>();
            IdList = new Dict();
            BauteilList = new List<IRechteck>();
        }

        public void AddBauteil(IRechteck rechteck)
        {
            // The list setter is public, so a caller may have set it to null; a fresh list is made
            // before adding.
            if (BauteilList == null)
                BauteilList = new List<IRechteck>();
            BauteilList.Add(rechteck);
        }

        /// <summary>
        /// Zuordnung des IRechteck zu Streifen (MA411, MA419, MA421 oder MA431)
        /// </summary>
        public void AddOptimizationRect(double width, double height, int id, string description, Guid guid, int idCount = 1)
        {
            // The value returned by Streifenteile replaces MaxWidth, so the width carries over
            // from one call to the next.
            MaxWidth = Streifenteile.AddOptimizationRect<MA411, MA419, MA421, MA431>(this, MaxWidth, _sawbladewidth, width, height, id, description, guid, idCount);
        }
    }
}
