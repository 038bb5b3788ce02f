using System;
using System.Collections.Generic;
using System.Linq;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// What the piece classes MAxyz share. The tens digit y is the cut level inside a strip: 1
    /// and 2 are pieces cut off along the strip (x11 fills the strip width, x21 opens a group of
    /// pieces of the same length), 3 are the further pieces of such a group, stacked across the
    /// strip, 4 lies beside a level-3 piece, 5 across again, 6 beside again. The unit digit 9
    /// (x19) and 6 (x26, which lies in a group) marks a remnant.
    /// </summary>
    internal static class RechteckLage
    {
        internal static int Ebene(IRechteck r)
        {
            string name = r?.GetType().Name;
            if (name == null || name.Length < 5 || !name.StartsWith("MA") || !char.IsDigit(name[3]))
                return 2;
            int tens = name[3] - '0';
            return tens > 2 ? tens : IsRest(r) && tens == 2 ? 3 : 2;
        }

        internal static bool IsRest(IRechteck r)
        {
            string name = r?.GetType().Name;
            return name != null && name.Length > 4 && (name[4] == '9' || (name[3] == '2' && name[4] == '6'));
        }

        internal static void Copy(IRechteck from, Rechteck to)
        {
            if (from == null)
                return;
            to.Bezeichnung = from.Bezeichnung;
            to.Laenge = from.Laenge;
            to.Breite = from.Breite;
            to.X = from.X;
            to.Y = from.Y;
            to.Abgearbeitet = from.Abgearbeitet;
            to.guid = from.guid == null ? new List<Guid>() : new List<Guid>(from.guid);
            to.IdList = from.IdList == null ? new Dict() : new Dict(from.IdList);
            to.rect = from.rect == null ? null : new Rectangle(from.rect);
            to.Texture = from.Texture;
            to.FirstInPlan = from.FirstInPlan;
            to.LastInPlan = from.LastInPlan;
        }

        /// <summary>
        /// The file line of a piece without its id pairs: name, Bezeichnung, the two measures
        /// (cross head pieces give the width first) and, except for remnants, the texture.
        /// </summary>
        internal static string Line(Rechteck r, string name, string d, bool toInch, bool widthFirst)
        {
            string measures = widthFirst ? $"{r.SBreite(toInch)}{d}{r.SLaenge(toInch)}" : $"{r.SLaenge(toInch)}{d}{r.SBreite(toInch)}";
            return IsRest(r) ? $"{name}{d}{r.Bezeichnung}{d}{measures}" : $"{name}{d}{r.Bezeichnung}{d}{measures}{d}{(int)r.Texture}";
        }

        /// <summary>
        /// Places the piece in plate coordinates. normx is the running position along the strip,
        /// normy the upper edge of the strip; a level-2 piece starts there and moves normx on by
        /// its length and a saw cut. Deeper pieces lie below (odd levels) or beside (even levels)
        /// the nearest earlier piece of the same or a higher level. x and y receive the position.
        /// </summary>
        internal static void Place(Rechteck r, ref double x, ref double y, ref double normx, ref double normy, IList<IRechteck> btList, int index, double sawbladewidth)
        {
            int level = Ebene(r);
            IRechteck anchor = null;
            if (level > 2 && btList != null)
            {
                for (int k = Math.Min(index, btList.Count) - 1; k >= 0 && anchor == null; k--)
                {
                    if (Ebene(btList[k]) <= level)
                        anchor = btList[k];
                }
            }

            if (anchor == null)
            {
                r.X = normx;
                r.Y = normy - r.Breite;
                normx += r.Laenge + sawbladewidth;
            }
            else if (level % 2 == 1)
            {
                r.X = anchor.X;
                r.Y = anchor.Y - r.Breite - sawbladewidth;
            }
            else
            {
                r.X = anchor.X + anchor.Laenge + sawbladewidth;
                r.Y = anchor.Y + anchor.Breite - r.Breite;
            }

            x = r.X;
            y = r.Y;
            if (r.rect != null)
            {
                r.rect.X = r.X;
                r.rect.Y = r.Y;
            }
        }

        /// <summary>
        /// The main plan piece (MA3xx) of the same level as r, with r's data.
        /// </summary>
        internal static Rechteck AsMainPiece(IRechteck r)
        {
            int level = Ebene(r);
            Rechteck n = IsRest(r) ? (level <= 2 ? (Rechteck)new MA319() : new MA326()) : MainPiece(level, r.GetType().Name.Length > 3 && r.GetType().Name[3] == '2');
            Copy(r, n);
            return n;
        }

        private static Rechteck MainPiece(int level, bool opensGroup)
        {
            switch (level)
            {
                case 2: return opensGroup ? (Rechteck)new MA321() : new MA311();
                case 3: return new MA331();
                case 4: return new MA341();
                case 5: return new MA351();
                default: return new MA361();
            }
        }

        /// <summary>
        /// Turns a piece of a strip into the plan made from that strip (the strip turned by 90
        /// degrees): a level-2 piece opens a new strip as wide as its length, the other pieces go
        /// into the last strip one level up, with length and width swapped.
        /// </summary>
        internal static void Convert(Rechteck r, IPlan plan, ref int strnr)
        {
            int level = Ebene(r);
            bool rest = IsRest(r);
            if (level <= 2 || plan.StreifenList == null || !plan.StreifenList.Any())
            {
                plan.AddStreifen(new HauptplanStreifen(new MA300(r.Laenge, 0)));
                strnr++;
            }
            IStreifen target = plan.StreifenList.Last();

            Rechteck n;
            if (rest)
                n = new MA319();
            else if (level <= 3)
                n = r.Laenge.Equals(target.Streifendaten.Streifenbreite) ? (Rechteck)new MA311() : new MA321();
            else
                n = MainPiece(level - 1, false);
            Copy(r, n);
            n.Laenge = r.Breite;
            n.Breite = r.Laenge;
            n.X = 0;
            n.Y = 0;
            n.rect = new Rectangle { Laenge = n.Laenge, Breite = n.Breite, StrokeThickness = r.rect?.StrokeThickness ?? 0.3 };
            target.AddBauteil(n);
            target.IdList.Add(n.IdList);
            foreach (Guid g in n.guid)
                target.GuidList.Add(g);
        }
    }
}
