/*
 * Models one strip of a cutting plan as a list of rectangular parts, with their guids, an
 * id-to-count map and the strip data (strip width and clearance width). Every constructor first
 * sends a "GetSawbladeWidth" notification through the MVVM Light messenger, and the callback
 * stores the reply; if no recipient executes the callback, the saw blade width stays 0. The
 * copying constructors rebuild each part through the copy constructor of its concrete type.
 * AddOptimizationRect sorts each incoming piece into a part type and keeps MaxWidth as the width
 * still free beside the current column, so the order of calls decides how pieces are stacked.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GalaSoft.MvvmLight.Messaging;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    public class LaengskopfStreifen : IStreifen
    {
        /// <summary>
        /// Saw blade width, set only by the messenger callback; it is subtracted from MaxWidth once
        /// for each piece placed across the strip.
        /// </summary>
        private double _sawbladewidth;
        public IList<Guid> GuidList { get; set; }
        public Dict IdList { get; set; }
        public IList<IRechteck> BauteilList { get; set; }
        public IStreifendaten Streifendaten { get; set; }
        public double MaxLength { get; set; }
        /// <summary>
        /// Width still free in the current column; AddOptimizationRect resets it for each MA621 and
        /// reduces it for each MA631.
        /// </summary>
        public double MaxWidth { get; set; }

        public LaengskopfStreifen()
        {
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetSawbladeWidth",
                (value) => { _sawbladewidth = value; }));
            Streifendaten = new MA605();
            GuidList = new List<Guid>();
            IdList = new Dict();
            BauteilList = new List<IRechteck>();
        }

        public LaengskopfStreifen(IStreifendaten st)
        {
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetSawbladeWidth", (value) => { _sawbladewidth = value; }));
            GuidList = new List<Guid>();
            IdList = new Dict();
            Streifendaten = new MA605(st.Streifenbreite, st.Freischnittbreite);
            BauteilList = new List<IRechteck>();
        }

        /// <summary>
        /// The guid list and id map are copied, so later changes to this strip do not reach the
        /// caller's collections; bauteilList must not be null, because the loop over it is not
        /// guarded.
        /// </summary>
        public LaengskopfStreifen(MA605 streifendaten, IList<Guid> guidList, IList<IRechteck> bauteilList, Dict idList)
        {
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetSawbladeWidth", (value) => { _sawbladewidth = value; }));
            GuidList = guidList == null ? new List<Guid>() : new List<Guid>(guidList);
            IdList = idList == null ? new Dict() : new Dict(idList);
            Streifendaten = new MA605(streifendaten.Streifenbreite, streifendaten.Freischnittbreite);
            BauteilList = new List<IRechteck>();

            foreach (IRechteck item in bauteilList)
            {
                // The type checks run in this order and the first match picks the copy
                // constructor; an item that matches none of the eight types is not copied.
                if (item is MA661)
                {
                    BauteilList.Add(new MA661(item));
                }
                else if (item is MA651)
                {
                    BauteilList.Add(new MA651(item));
                }
                else if (item is MA641)
                {
                    BauteilList.Add(new MA641(item));
                }
                else if (item is MA631)
                {
                    BauteilList.Add(new MA631(item));
                }
                else if (item is MA626)
                {
                    BauteilList.Add(new MA626(item));
                }
                else if (item is MA621)
                {
                    BauteilList.Add(new MA621(item));
                }
                else if (item is MA619)
                {
                    BauteilList.Add(new MA619(item));
                }
                else if (item is MA611)
                {
                    BauteilList.Add(new MA611(item));
                }

            }

        }

        /// <summary>
        /// Copies another strip the same way as the constructor above; MaxLength and MaxWidth are
        /// not taken over and start at 0.
        /// </summary>
        public LaengskopfStreifen(IStreifen streifen)
        {
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetSawbladeWidth", (value) => { _sawbladewidth = value; }));
            GuidList = streifen.GuidList == null? new List<Guid>() : new List<Guid>(streifen.GuidList);
            IdList = streifen.IdList == null ? new Dict() : new Dict(streifen.IdList);
            Streifendaten = new MA605(streifen.Streifendaten.Streifenbreite, streifen.Streifendaten.Freischnittbreite);
            BauteilList = new List<IRechteck>();

            foreach (IRechteck item in streifen.BauteilList)
            {
                if (item is MA661)
                {
                    BauteilList.Add(new MA661(item));
                }
                else if (item is MA651)
                {
                    BauteilList.Add(new MA651(item));
                }
                else if (item is MA641)
                {
                    BauteilList.Add(new MA641(item));
                }
                else if (item is MA631)
                {
                    BauteilList.Add(new MA631(item));
                }
                else if (item is MA626)
                {
                    BauteilList.Add(new MA626(item));
                }
                else if (item is MA621)
                {
                    BauteilList.Add(new MA621(item));
                }
                else if (item is MA619)
                {
                    BauteilList.Add(new MA619(item));
                }
                else if (item is MA611)
                {
                    BauteilList.Add(new MA611(item));
                }
            }
        }

        /// <summary>
        /// BauteilList has a public setter and can be null, so the list is created on first use
        /// before the part is added.
        /// </summary>
        public void AddBauteil(IRechteck rechteck)
        {

            if (BauteilList == null)
            {
                BauteilList = new List<IRechteck>();
                BauteilList.Add(rechteck);
            }
            else
            {
                BauteilList.Add(rechteck);
            }
        }

        /// <summary>
        /// Zuordnung des IRechteck zu Streifen (MA619, MA621, MA631 oder MA611)
        /// </summary>
        public void AddOptimizationRect(double width, double height, int id, string description, Guid guid, int idCount = 1)
        {
            IRechteck nRect;
            // Exact double comparison: a height of 600.0 on a 600.0 strip takes this branch, while
            // 600.0001 falls through to the column logic below.
            if (height.Equals(Streifendaten.Streifenbreite))
            {
                // ToUpper makes the check case-insensitive, so "Rest" and "rest" both produce an
                // MA619; any other description, null or empty, produces an MA611.
                if (!description.IsNullOrEmpty<char>() && description.ToUpper().Equals("REST"))
                {
                    nRect = new MA619 { Breite = height, Laenge = width, rect = new Rectangle { Breite = height, Laenge = width }, IdList = new Dict() };
                }
                else
                {
                    nRect = new MA611 { Breite = height, Laenge = width, rect = new Rectangle { Breite = height, Laenge = width }, IdList = new Dict() };
                }
                nRect.IdList.Add(id, idCount);
                nRect.Bezeichnung = description;
                // The new object is checked for an existing guid list, so the guid is either put
                // into a fresh list or appended to one the type already provides.
                if (nRect.guid == null)
                {
                    nRect.guid = new List<Guid>() { guid };
                }
                else
                {
                    nRect.guid.Add(guid);
                }
                BauteilList.Add(nRect);
            }
            else
            {
                if (BauteilList.Any())
                {
                    // A piece is stacked only directly after an MA621 or MA631, with the same
                    // length and enough width left. Example: strip width 1000 and blade 4, first
                    // piece 500×300 becomes an MA621 with MaxWidth 696. Then 500×200 becomes an
                    // MA631 with MaxWidth 492. Then 400×100 starts a new MA621.
                    if (BauteilList.Last() is MA621 || BauteilList.Last() is MA631)
                    {
                        if (BauteilList.Last().Laenge == width && MaxWidth >= height)
                        {
                            nRect = new MA631 { Breite = height, Laenge = width, rect = new Rectangle { Breite = height, Laenge = width }, IdList = new Dict() };
                            nRect.IdList.Add(id, idCount);
                            nRect.Bezeichnung = description;
                            if (nRect.guid == null)
                            {
                                nRect.guid = new List<Guid>() { guid };
                            }
                            else
                            {
                                nRect.guid.Add(guid);
                            }
                            BauteilList.Add(nRect);
                            // Each stacked piece uses its own height plus one saw cut of the
                            // remaining width.
                            MaxWidth = MaxWidth - height - _sawbladewidth;
                            // Returning here keeps the piece from also being added as an MA621
                            // below.
                            return;
                        }
                    }
                }

                // Reached when the list is empty, the last part is of another type, the length
                // differs or the width left is too small; the piece then starts a new column.
                nRect = new MA621 { Breite = height, Laenge = width, rect = new Rectangle { Breite = height, Laenge = width }, IdList = new Dict() };
                nRect.IdList.Add(id, idCount);
                nRect.Bezeichnung = description;
                if (nRect.guid == null)
                {
                    nRect.guid = new List<Guid>() { guid };
                }
                else
                {
                    nRect.guid.Add(guid);
                }
                BauteilList.Add(nRect);
                // The free width is measured again from the full strip width and not from the
                // previous MaxWidth, because a new column begins.
                MaxWidth = Streifendaten.Streifenbreite - height - _sawbladewidth;
            }
        }
    }
}
