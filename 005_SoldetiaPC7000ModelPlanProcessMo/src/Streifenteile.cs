using System;
using System.Collections.Generic;
using System.Linq;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Placing optimizer rectangles in a strip, as LaengskopfStreifen.AddOptimizationRect does
    /// for the length head: a piece as wide as the strip is a full piece (x11, or x19 for "REST"),
    /// a narrower one opens a group (x21) and pieces of the same length that still fit beside it
    /// join the group (x31).
    /// </summary>
    internal static class Streifenteile
    {
        internal static double AddOptimizationRect<TFull, TRest, TFirst, TBeside>(IStreifen streifen, double maxWidth, double sawbladewidth,
            double width, double height, int id, string description, Guid guid, int idCount)
            where TFull : Rechteck, new() where TRest : Rechteck, new() where TFirst : Rechteck, new() where TBeside : Rechteck, new()
        {
            Rechteck nRect;
            if (height.Equals(streifen.Streifendaten.Streifenbreite))
            {
                nRect = !description.IsNullOrEmpty<char>() && description.ToUpper().Equals("REST") ? (Rechteck)new TRest() : new TFull();
            }
            else if (streifen.BauteilList.Any() && (streifen.BauteilList.Last() is TFirst || streifen.BauteilList.Last() is TBeside)
                     && streifen.BauteilList.Last().Laenge == width && maxWidth >= height)
            {
                nRect = new TBeside();
                maxWidth = maxWidth - height - sawbladewidth;
            }
            else
            {
                nRect = new TFirst();
                maxWidth = streifen.Streifendaten.Streifenbreite - height - sawbladewidth;
            }
            nRect.Breite = height;
            nRect.Laenge = width;
            nRect.rect = new Rectangle { Breite = height, Laenge = width };
            nRect.IdList = new Dict();
            nRect.IdList.Add(id, idCount);
            nRect.Bezeichnung = description;
            nRect.guid = new List<Guid> { guid };
            streifen.BauteilList.Add(nRect);
            return maxWidth;
        }
    }
}
