/*
 * Abstract base for rectangular pieces that carry size, position, texture, plan flags and
 * reference ids, and write themselves as delimited text lines. Subclasses supply Type, the
 * position calculation and the conversion into strips and plans. The shared en-US format in Nfi
 * keeps the written numbers independent of the current culture.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    public abstract class Rechteck : IRechteck
    {

        /// <summary>
        /// Fields run type name, Bezeichnung, length, width, then the texture as its integer value;
        /// toInch changes only the two size fields.
        /// </summary>
        public virtual string ToString(string delimiter, bool toInch = false) => $"{Type.Name}{delimiter}{Bezeichnung}{delimiter}{SLaenge(toInch)}{delimiter}{SBreite(toInch)}{delimiter}{(int)Texture}";
        public abstract void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0);
        public abstract void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i);

        public bool Abgearbeitet { get; set; }

        public string Bezeichnung { get; set; }

        public double Laenge { get; set; }

        public double Breite { get; set; }

        public double X { get; set; }
        public double Y { get; set; }
        public Dict IdList { get; set; }
        public IRectangle rect { get; set; }

        public TextureType Texture { get; set; }

        public bool FirstInPlan { get; set; }
        public bool LastInPlan { get; set; }
       public string SLaenge(bool toInch = false)
        {
            return toInch ? Laenge.Convert(4, true).ToString(Nfi) : Laenge.ToString(Nfi);
        }

        public string SBreite(bool toInch = false)
        {
            return toInch ? Breite.Convert(4, true).ToString(Nfi) : Breite.ToString(Nfi);
        }

        public IList<Guid> guid { get; set; }

        public static NumberFormatInfo Nfi = CultureInfo.GetCultureInfo("en-US").NumberFormat;
        public abstract Type Type { get; }
        /// <summary>
        /// Appends each IdList entry as a key field and a value field; with delimiter ";" and one
        /// entry k=v, "A" becomes "A;k;v". IdList must be set, since the loop reads it directly.
        /// </summary>
        protected string GetReferences(string delimiter, string line)
        {
            foreach (var i in IdList)
            {
                line += $"{delimiter}{i.Key}{delimiter}{i.Value}";
            }
            return line;
        }

    }
}
