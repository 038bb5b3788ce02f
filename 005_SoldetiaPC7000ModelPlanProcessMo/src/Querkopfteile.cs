/*
 * Defines the fourteen piece kinds a cross head strip can hold: seven plain classes, MA411 to
 * MA461, and seven Q classes, all built the same way on Rechteck. Each kind only forwards to the
 * shared RechteckLage helpers: Copy for the copy constructor, Line wrapped by GetReferences for
 * the text record, Place for positioning and Convert for handing the piece to a plan. The Type
 * property is what tells the kinds apart in memory. Each Q class writes the record tag of its
 * plain partner, so MA410Q and MA411 both write MA411.
 */
using System;
using System.Collections.Generic;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA411.
    /// </summary>
    public class MA411 : Rechteck
    {
        /// <summary>
        /// Leaves every inherited Rechteck value at its default, for code that creates the piece
        /// first and sets its values afterwards.
        /// </summary>
        public MA411()
        {
        }

        /// <summary>
        /// Takes its values from any IRechteck through RechteckLage.Copy, so a piece of another
        /// kind can be rebuilt as an MA411; the class, not r, fixes the kind of the result.
        /// </summary>
        public MA411(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        /// <summary>
        /// Reports the exact class rather than Rechteck, so code that tells pieces apart by Type
        /// sees MA411.
        /// </summary>
        public override Type Type => typeof(MA411);

        /// <summary>
        /// Builds the record with the tag MA411 and the given delimiter, converted to inch when
        /// toInch is set, and lets GetReferences add the references; the last argument to Line is
        /// true in all fourteen kinds.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA411", delimiter, toInch, true));

        /// <summary>
        /// Only x, y, normx, normy, the piece list, this piece's index and the blade width reach
        /// Place; altx, innormx and predecessor are accepted to match the override and are not
        /// used.
        /// </summary>
        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        /// <summary>
        /// strnr is passed on by reference, so Convert can change the strip number the caller sees;
        /// plan is passed by value, so Convert cannot swap out the caller's plan, and s and i are
        /// not touched.
        /// </summary>
        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA419.
    /// </summary>
    public class MA419 : Rechteck
    {
        public MA419()
        {
        }

        /// <summary>
        /// The copy goes through the same RechteckLage.Copy as in every kind, so a change to what
        /// Copy takes over reaches all fourteen kinds at once.
        /// </summary>
        public MA419(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA419);

        /// <summary>
        /// Tagged MA419; MA419Q writes the same tag from its own string literal, so a change to one
        /// tag must be made in both places to keep them matching.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA419", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        /// <summary>
        /// Same conversion as MA411: only the plan and the strip number take part.
        /// </summary>
        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA421.
    /// </summary>
    public class MA421 : Rechteck
    {
        public MA421()
        {
        }

        public MA421(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA421);

        /// <summary>
        /// Tagged MA421, which is also the tag MA420Q writes, even though that class name ends in
        /// 0.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA421", delimiter, toInch, true));

        /// <summary>
        /// The call is identical in all fourteen kinds, so any difference in placement between them
        /// can only come from RechteckLage.Place looking at the piece it is given.
        /// </summary>
        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA431.
    /// </summary>
    public class MA431 : Rechteck
    {
        public MA431()
        {
        }

        public MA431(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        /// <summary>
        /// Type is what separates MA431 from MA430Q, which writes the same MA431 tag.
        /// </summary>
        public override Type Type => typeof(MA431);

        /// <summary>
        /// With toInch left at its default of false, the record is written without inch conversion.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA431", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA441.
    /// </summary>
    public class MA441 : Rechteck
    {
        public MA441()
        {
        }

        public MA441(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        /// <summary>
        /// MA441, MA451 and MA461 are not among the four type arguments that
        /// QuerkopfStreifen.AddOptimizationRect passes to Streifenteile.
        /// </summary>
        public override Type Type => typeof(MA441);

        /// <summary>
        /// Tagged MA441, which MA440Q also writes.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA441", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA451.
    /// </summary>
    public class MA451 : Rechteck
    {
        public MA451()
        {
        }

        public MA451(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA451);

        /// <summary>
        /// Tagged MA451, shared with MA450Q.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA451", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        /// <summary>
        /// s and i stay as the caller passed them; only strnr can come back changed.
        /// </summary>
        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA461.
    /// </summary>
    public class MA461 : Rechteck
    {
        public MA461()
        {
        }

        public MA461(IRechteck r)
        {
            // Same copy path as the other kinds; the new piece is an MA461 whatever kind r was.
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA461);

        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA461", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA411.
    /// </summary>
    public class MA410Q : Rechteck
    {
        /// <summary>
        /// Like the plain kinds, this creates an empty piece whose values are set afterwards.
        /// </summary>
        public MA410Q()
        {
        }

        public MA410Q(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        /// <summary>
        /// Type is MA410Q while the record below is tagged MA411, so Type, not the tag in the
        /// written line, tells this kind from MA411.
        /// </summary>
        public override Type Type => typeof(MA410Q);

        /// <summary>
        /// Uses the same tag and the same Line arguments as MA411 itself.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA411", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        /// <summary>
        /// The Q kinds convert through the same call as the plain kinds, and Convert receives the
        /// piece itself with its Type.
        /// </summary>
        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA419.
    /// </summary>
    public class MA419Q : Rechteck
    {
        public MA419Q()
        {
        }

        public MA419Q(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        /// <summary>
        /// Unlike the other Q kinds, whose names end in 0 while their tags end in 1, MA419Q carries
        /// the same number as its tag, MA419.
        /// </summary>
        public override Type Type => typeof(MA419Q);

        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA419", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA421.
    /// </summary>
    public class MA420Q : Rechteck
    {
        public MA420Q()
        {
        }

        public MA420Q(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        /// <summary>
        /// The class name says 420, but the tag written below is MA421.
        /// </summary>
        public override Type Type => typeof(MA420Q);

        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA421", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA431.
    /// </summary>
    public class MA430Q : Rechteck
    {
        public MA430Q()
        {
        }

        public MA430Q(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        /// <summary>
        /// Type is the only member here that differs from MA431: the tag and the Place and Convert
        /// calls are the same.
        /// </summary>
        public override Type Type => typeof(MA430Q);

        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA431", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA441.
    /// </summary>
    public class MA440Q : Rechteck
    {
        public MA440Q()
        {
        }

        public MA440Q(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        /// <summary>
        /// Pairs with MA441: same tag, same Place and Convert calls, different Type.
        /// </summary>
        public override Type Type => typeof(MA440Q);

        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA441", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA451.
    /// </summary>
    public class MA450Q : Rechteck
    {
        public MA450Q()
        {
        }

        public MA450Q(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA450Q);

        /// <summary>
        /// Tagged MA451, like MA451.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA451", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }

    /// <summary>
    /// Piece of a cross head strip (MA400), width before length in the file; written as MA461.
    /// </summary>
    public class MA460Q : Rechteck
    {
        public MA460Q()
        {
        }

        public MA460Q(IRechteck r)
        {
            RechteckLage.Copy(r, this);
        }

        public override Type Type => typeof(MA460Q);

        /// <summary>
        /// Tagged MA461, like MA461, with the same delimiter and toInch handling as every other
        /// kind.
        /// </summary>
        public override string ToString(string delimiter, bool toInch = false) => GetReferences(delimiter, RechteckLage.Line(this, "MA461", delimiter, toInch, true));

        public override void CalculatePosition(ref double x, ref double y, ref double normx, ref double normy,
            ref double altx, ref double innormx, IRechteck predecessor, IList<IRechteck> btList, int index, double sawbladewidth = 0)
            => RechteckLage.Place(this, ref x, ref y, ref normx, ref normy, btList, index, sawbladewidth);

        public override void Convert(ref IStreifen s, ref IPlan plan, ref int strnr, ref int i) => RechteckLage.Convert(this, plan, ref strnr);
    }
}
