/*
 * Defines eight kinds of piece for a length head strip, built exactly like the main strip pieces
 * but carrying the tags MA611 to MA661. Copying, line output, placement and conversion are all
 * handed to RechteckLage, so these classes hold no behaviour of their own apart from the tag.
 * During placement, the ref cursors x, y, normx and normy carry values from one CalculatePosition
 * call to the next. Conversion hands over only the plan and the strip number, and the strip number
 * is shared by reference. For each class, its Type property and the string passed to
 * RechteckLage.Line must name the same record.
 */
using System;
using System.Collections.Generic;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Piece of a length head strip (MA605); written as MA611.
    /// </summary>
    public class MA611 : Rechteck
    {
        /// <summary>
        /// Leaves the piece at its Rechteck defaults until its values are assigned.
        /// </summary>
        public MA611()
        {
        }

        /// <summary>
        /// Takes over the rectangle data of any IRechteck via RechteckLage.Copy, with r as the
        /// first argument and this new instance as the second.
        /// </summary>
        public MA611(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        /// <summary>
        /// Returns MA611, matching the tag written below; the two must agree.
        /// </summary>
        public override Type Type => typeof(MA611);

        /// <summary>
        /// The line comes from RechteckLage.Line, given this piece, the fixed tag MA611, the
        /// delimiter, the inch flag and a final false; GetReferences then receives it along with
        /// the delimiter.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA611", delimiter, toInch, false));

        /// <summary>
        /// Forwards only this piece, the four ref cursors, btList, index and the blade width, so
        /// the cursor values after the call are whatever RechteckLage.Place leaves for the next
        /// piece.
        /// </summary>
        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        /// <summary>
        /// Passes just the plan and strnr by reference to RechteckLage.Convert; s and i are
        /// returned exactly as they were passed in.
        /// </summary>
        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a length head strip (MA605); written as MA619.
    /// </summary>
    public class MA619 : Rechteck
    {
        public MA619()
        {
        }

        public MA619(IRechteck r)
        {
            // Uses the same copy path as MA611, so the piece receives only what RechteckLage.Copy
            // transfers.
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA619);

        /// <summary>
        /// Writes the tag MA619; this string and the typeof above must stay in step.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA619", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a length head strip (MA605); written as MA621.
    /// </summary>
    public class MA621 : Rechteck
    {
        public MA621()
        {
        }

        public MA621(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA621);

        /// <summary>
        /// Tag MA621, built by the same Line and GetReferences chain as the rest of the group.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA621", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a length head strip (MA605); written as MA626.
    /// </summary>
    public class MA626 : Rechteck
    {
        public MA626()
        {
        }

        /// <summary>
        /// Accepts any IRechteck, because the parameter is the interface rather than a specific
        /// piece class.
        /// </summary>
        public MA626(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA626);

        /// <summary>
        /// Writes the tag MA626; the inch flag passes straight through, so inch output behaves the
        /// same as for the other kinds.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA626", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a length head strip (MA605); written as MA631.
    /// </summary>
    public class MA631 : Rechteck
    {
        public MA631()
        {
        }

        public MA631(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA631);

        /// <summary>
        /// Tag MA631. When a new kind is made from this one, change both this string and the
        /// typeof, or Type and the written tag will disagree.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA631", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a length head strip (MA605); written as MA641.
    /// </summary>
    public class MA641 : Rechteck
    {
        public MA641()
        {
        }

        public MA641(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA641);

        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA641", delimiter, toInch, false));

        /// <summary>
        /// Placement is delegated in full, so changing RechteckLage.Place changes all eight length
        /// head kinds unless this override is changed.
        /// </summary>
        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a length head strip (MA605); written as MA651.
    /// </summary>
    public class MA651 : Rechteck
    {
        public MA651()
        {
        }

        public MA651(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA651);

        /// <summary>
        /// Writes the tag MA651 through RechteckLage.Line and then GetReferences.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA651", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        /// <summary>
        /// strnr is passed by reference, so any strip number the helper sets reaches the caller.
        /// </summary>
        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a length head strip (MA605); written as MA661.
    /// </summary>
    public class MA661 : Rechteck
    {
        public MA661()
        {
        }

        public MA661(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA661);

        /// <summary>
        /// Tag MA661, the last kind of the length head group; the tag and the typeof above must
        /// match.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA661", delimiter, toInch, false));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        /// <summary>
        /// Converts in the same way as the other kinds: only the plan and strnr are forwarded.
        /// </summary>
        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }
}
