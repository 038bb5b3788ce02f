/*
 * Defines eight kinds of piece that sit on a main plan strip. Each is a Rechteck subclass, and the
 * only difference between them is the record tag they report and write. All real work goes to the
 * static helper RechteckLage: copying from another IRechteck, building the output line, placing
 * the piece and converting it into a plan. The x, y, normx and normy cursors are ref parameters,
 * so a caller placing several pieces in turn shares them across calls, and each piece starts from
 * the values the helper left. For each class, its Type and the tag string passed to
 * RechteckLage.Line must name the same record.
 */
using System;
using System.Collections.Generic;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Piece of a main plan strip (MA300); written as MA311.
    /// </summary>
    public class MA311 : Rechteck
    {
        /// <summary>
        /// Creates an empty piece whose values stay at the Rechteck defaults until something
        /// assigns them.
        /// </summary>
        public MA311()
        {
        }

        /// <summary>
        /// Builds an MA311 from any IRechteck, handing the transfer of the rectangle data to
        /// RechteckLage.Copy with r as the first argument and this new instance as the second.
        /// </summary>
        public MA311(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        /// <summary>
        /// Returns the concrete class and must stay in step with the MA311 tag written by ToString,
        /// since both identify this record.
        /// </summary>
        public override Type Type => typeof(MA311);

        /// <summary>
        /// RechteckLage.Line builds the record line from this piece, the fixed tag MA311, the
        /// delimiter and the inch flag, with a final false that is the same for every kind here;
        /// GetReferences then receives the delimiter together with that line.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA311", delimiter, toInch, false));

        /// <summary>
        /// Placement sees only this piece, the four cursors by reference, btList, index and the
        /// blade width, so x, y, normx and normy come back holding whatever RechteckLage.Place left
        /// for the next piece.
        /// </summary>
        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        /// <summary>
        /// Only the plan and the strip number reach RechteckLage.Convert, with strnr passed by
        /// reference so the caller sees any change; s and i return exactly as they were passed in.
        /// </summary>
        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a main plan strip (MA300); written as MA319.
    /// </summary>
    public class MA319 : Rechteck
    {
        public MA319()
        {
        }

        public MA319(IRechteck r)
        {
            // Same copy path as MA311, so this piece takes over whatever RechteckLage.Copy
            // transfers and nothing more.
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA319);

        /// <summary>
        /// Writes the tag MA319 through the same Line and GetReferences chain; this string and the
        /// typeof above must name the same class.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA319", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a main plan strip (MA300); written as MA321.
    /// </summary>
    public class MA321 : Rechteck
    {
        public MA321()
        {
        }

        public MA321(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA321);

        /// <summary>
        /// Tag MA321. When a new kind is made from this one, change both this string and the typeof
        /// above, or Type and the written tag will disagree.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA321", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a main plan strip (MA300); written as MA326.
    /// </summary>
    public class MA326 : Rechteck
    {
        public MA326()
        {
        }

        /// <summary>
        /// Any IRechteck can serve as the source, because the parameter is typed as the interface
        /// and the copy goes through RechteckLage.Copy.
        /// </summary>
        public MA326(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA326);

        /// <summary>
        /// Writes the tag MA326; the inch flag passes straight through to RechteckLage.Line, so
        /// inch output behaves the same here as for the other kinds.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA326", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a main plan strip (MA300); written as MA331.
    /// </summary>
    public class MA331 : Rechteck
    {
        public MA331()
        {
        }

        public MA331(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA331);

        /// <summary>
        /// Tag MA331, built by the same two calls as every piece in this group.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA331", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a main plan strip (MA300); written as MA341.
    /// </summary>
    public class MA341 : Rechteck
    {
        public MA341()
        {
        }

        public MA341(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA341);

        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA341", delimiter, toInch, false));

        /// <summary>
        /// As for every kind here, placement is fully delegated, so a change to RechteckLage.Place
        /// moves all eight kinds at once unless this override is changed.
        /// </summary>
        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a main plan strip (MA300); written as MA351.
    /// </summary>
    public class MA351 : Rechteck
    {
        public MA351()
        {
        }

        public MA351(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA351);

        /// <summary>
        /// Writes the tag MA351 through RechteckLage.Line and then GetReferences.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA351", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        /// <summary>
        /// strnr goes by reference, so any strip number the helper sets is visible to the caller
        /// after the call.
        /// </summary>
        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a main plan strip (MA300); written as MA361.
    /// </summary>
    public class MA361 : Rechteck
    {
        public MA361()
        {
        }

        public MA361(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA361);

        /// <summary>
        /// Tag MA361, the last kind of the main strip group; it follows the same rule that the tag
        /// and the typeof above must match.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA361", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        /// <summary>
        /// Conversion works the same way as for the other kinds: only the plan and strnr are
        /// forwarded.
        /// </summary>
        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }
}
