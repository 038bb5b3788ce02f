/*
 * Turns one already-split record, given as a string array, into a part object and appends it to
 * the last strip of the current plan in a shared Plaene model. The four-hundred methods branch on
 * the plan's type: a KopfPlan sends the part into its Querkopf strips, any other plan into its own
 * strips, and each branch builds a different part class. The two six-hundred methods always target
 * the Laengskopf strips and read a shorter column layout. Each method then sets a drawing
 * rectangle on the new part and returns the counter plus one, so callers must pass that result
 * into the next call for the same strip.
 */
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using static Soldetia.PC7000.Service.ParseParts;

namespace Soldetia.PC7000.Service
{
    public partial class ParseParts
    {
        /// <summary>
        /// Reads columns 1 to 4 as name, width, length and texture code, and column 5 onward as id
        /// pairs. Column 0 is never read. Returns zaehler + 1 on both branches.
        /// </summary>
        public int ParseMA441(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            // planzaehler is one-based, so planzaehler 1 addresses PlanList[0]; a value of 0
            // throws an out-of-range exception here.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var Dict = new Dictionary<int, int>();
                // The id pairs after column 4 must come in full pairs. With 9 columns, the pairs
                // are (5,6) and (7,8); with 8 columns, i = 7 reads column[8] and throws.
                for (int i = 5; i < column.Count(); i += 2)
                {
                    // The first value of each pair becomes the key, so a repeated key in one
                    // record makes Dictionary.Add throw an ArgumentException and the part is never
                    // added.
                    Dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }

                // The part always goes to the last Querkopf strip, while the rectangle step below
                // addresses strip kopfplanstreifenzaehler - 1. The caller must keep these two
                // pointing at the same strip.
                var streifen = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                var MA441 = new MA441();
                MA441.Bezeichnung = column[1];
                MA441.Breite = Parsedouble(column[2]);
                MA441.Laenge = Parsedouble(column[3]);
                // The integer code is cast to the enum without a range check, so an unknown number
                // is stored as is.
                MA441.Texture = (TextureType)Parseint(column[4]);
                // Position stays at the origin here; nothing in this method places the part inside
                // the strip.
                MA441.X = 0;
                MA441.Y = 0;
                // A record without id pairs gets an empty Dict from the parameterless constructor
                // instead of one built from the empty dictionary.
                MA441.IdList = Dict.Any() ? new Model.Interface.PlanProcessModel.Dict(Dict) : new Model.Interface.PlanProcessModel.Dict();
                // Each part gets a fresh one-element list holding the Guid passed in by the
                // caller.
                MA441.guid = new List<Guid>() { guid1 };
                streifen.AddBauteil(MA441);

                // BauteilList[zaehler] must be the part just added, so zaehler has to equal the
                // strip's part count before AddBauteil. For example, with two parts already
                // present, zaehler must be 2. The rectangle takes its sizes by parsing columns 2
                // and 3 again, not from the part's properties.
                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = Parsedouble(column[3]) };
                zaehler++;
            }
            else
            {
                // Non-KopfPlan path: same column layout and id pairs, but the part is an MA440Q
                // and goes into the plan's own StreifenList.
                var Dict = new Dictionary<int, int>();
                for (int i = 5; i < column.Count(); i += 2)
                {
                    Dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                // This is the plan's direct strip list, not a Querkopf list, so the same strip
                // index from the caller now counts strips of the plan itself.
                var streifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                var MA440 = new MA440Q();
                MA440.Bezeichnung = column[1];
                MA440.Breite = Parsedouble(column[2]);
                MA440.Laenge = Parsedouble(column[3]);
                MA440.Texture = (TextureType)Parseint(column[4]);
                MA440.X = 0;
                MA440.Y = 0;
                MA440.IdList = Dict.Any() ? new Model.Interface.PlanProcessModel.Dict(Dict) : new Model.Interface.PlanProcessModel.Dict();
                MA440.guid = new List<Guid>() { guid1 };
                streifen.AddBauteil(MA440);

                // The same index rule holds here: strip kopfplanstreifenzaehler - 1 must be the
                // last strip, and zaehler must be the new part's position in it.
                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Breite = Parsedouble(column[2]), Laenge = Parsedouble(column[3]) };
                zaehler++;
            }
            // The returned value is the index for the next part in the same strip, so a caller
            // that drops it would write the next rectangle onto the wrong part.
            return zaehler;
        }

        /// <summary>
        /// Same flow as ParseMA441. A KopfPlan gets an MA431 in its last Querkopf strip, and any
        /// other plan gets an MA430Q in its own last strip.
        /// </summary>
        public int ParseMA431(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            // The plan type alone picks both the target list and the part class. Later steps do
            // not check the type again.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var Dict = new Dictionary<int, int>();
                for (int i = 5; i < column.Count(); i += 2)
                {
                    Dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }

                var streifen = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                var MA442 = new MA431();
                MA442.Bezeichnung = column[1];
                MA442.Breite = Parsedouble(column[2]);
                MA442.Laenge = Parsedouble(column[3]);
                MA442.Texture = (TextureType)Parseint(column[4]);
                MA442.X = 0;
                MA442.Y = 0;
                MA442.IdList = Dict.Any() ? new Model.Interface.PlanProcessModel.Dict(Dict) : new Model.Interface.PlanProcessModel.Dict();
                MA442.guid = new List<Guid>() { guid1 };
                streifen.AddBauteil(MA442);

                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = Parsedouble(column[3]) };
                zaehler++;
            }
            else
            {
                var Dict = new Dictionary<int, int>();
                for (int i = 5; i < column.Count(); i += 2)
                {
                    Dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                var streifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                var MA440 = new MA430Q();
                MA440.Bezeichnung = column[1];
                MA440.Breite = Parsedouble(column[2]);
                MA440.Laenge = Parsedouble(column[3]);
                MA440.Texture = (TextureType)Parseint(column[4]);
                MA440.X = 0;
                MA440.Y = 0;
                MA440.IdList = Dict.Any() ? new Model.Interface.PlanProcessModel.Dict(Dict) : new Model.Interface.PlanProcessModel.Dict();
                MA440.guid = new List<Guid>() { guid1 };
                streifen.AddBauteil(MA440);

                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Breite = Parsedouble(column[2]), Laenge = Parsedouble(column[3]) };
                zaehler++;
            }
            return zaehler;
        }

        /// <summary>
        /// Same flow and column layout as ParseMA441. The KopfPlan branch builds an MA421, and the
        /// other branch builds an MA420Q.
        /// </summary>
        public int ParseMA421(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            // As above, planzaehler is one-based and must point at an existing plan.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var Dict = new Dictionary<int, int>();
                for (int i = 5; i < column.Count(); i += 2)
                {
                    Dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }

                var streifen = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                var MA442 = new MA421();
                MA442.Bezeichnung = column[1];
                MA442.Breite = Parsedouble(column[2]);
                MA442.Laenge = Parsedouble(column[3]);
                MA442.Texture = (TextureType)Parseint(column[4]);
                MA442.X = 0;
                MA442.Y = 0;
                MA442.IdList = Dict.Any() ? new Model.Interface.PlanProcessModel.Dict(Dict) : new Model.Interface.PlanProcessModel.Dict();
                MA442.guid = new List<Guid>() { guid1 };
                streifen.AddBauteil(MA442);

                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = Parsedouble(column[3]) };
                zaehler++;
            }
            else
            {
                var Dict = new Dictionary<int, int>();
                for (int i = 5; i < column.Count(); i += 2)
                {
                    Dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                var streifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                var MA440 = new MA420Q();
                MA440.Bezeichnung = column[1];
                MA440.Breite = Parsedouble(column[2]);
                MA440.Laenge = Parsedouble(column[3]);
                MA440.Texture = (TextureType)Parseint(column[4]);
                MA440.X = 0;
                MA440.Y = 0;
                MA440.IdList = Dict.Any() ? new Model.Interface.PlanProcessModel.Dict(Dict) : new Model.Interface.PlanProcessModel.Dict();
                MA440.guid = new List<Guid>() { guid1 };
                streifen.AddBauteil(MA440);

                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Breite = Parsedouble(column[2]), Laenge = Parsedouble(column[3]) };
                zaehler++;
            }
            return zaehler;
        }

        /// <summary>
        /// Same flow and column layout as ParseMA441. The KopfPlan branch builds an MA411, and the
        /// other branch builds an MA410Q.
        /// </summary>
        public int ParseMA411(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            // The same counter and strip-index rules apply to both branches here.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var Dict = new Dictionary<int, int>();
                for (int i = 5; i < column.Count(); i += 2)
                {
                    Dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }

                var streifen = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                var MA442 = new MA411();
                MA442.Bezeichnung = column[1];
                MA442.Breite = Parsedouble(column[2]);
                MA442.Laenge = Parsedouble(column[3]);
                MA442.Texture = (TextureType)Parseint(column[4]);
                MA442.X = 0;
                MA442.Y = 0;
                MA442.IdList = Dict.Any() ? new Model.Interface.PlanProcessModel.Dict(Dict) : new Model.Interface.PlanProcessModel.Dict();
                MA442.guid = new List<Guid>() { guid1 };
                streifen.AddBauteil(MA442);

                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = Parsedouble(column[3]) };
                zaehler++;
            }
            else
            {
                var Dict = new Dictionary<int, int>();
                for (int i = 5; i < column.Count(); i += 2)
                {
                    Dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                var streifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                var MA440 = new MA410Q();
                MA440.Bezeichnung = column[1];
                MA440.Breite = Parsedouble(column[2]);
                MA440.Laenge = Parsedouble(column[3]);
                MA440.Texture = (TextureType)Parseint(column[4]);
                MA440.X = 0;
                MA440.Y = 0;
                MA440.IdList = Dict.Any() ? new Model.Interface.PlanProcessModel.Dict(Dict) : new Model.Interface.PlanProcessModel.Dict();
                MA440.guid = new List<Guid>() { guid1 };
                streifen.AddBauteil(MA440);

                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Breite = Parsedouble(column[2]), Laenge = Parsedouble(column[3]) };
                zaehler++;
            }
            return zaehler;
        }

        /// <summary>
        /// Builds an MA661 in the last Laengskopf strip without checking the plan's type. The
        /// layout is shorter than in the four-hundred methods: column 2 is length, column 3 is
        /// width, there is no texture column, and the id pairs start at column 4.
        /// </summary>
        public int ParseMA660(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {


            var Dict = new Dictionary<int, int>();
            // The pairs start one column earlier because this record has no texture field. With 8
            // columns the pairs are (4,5) and (6,7), and with 7 columns it throws on column[7].
            for (int i = 4; i < column.Count(); i += 2)
            {
                Dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
            }
            // Laengskopf and its StreifenList must already hold a strip, because Last() throws on
            // an empty sequence.
            var streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();
            var MA662 = new MA661();
            MA662.Bezeichnung = column[1];
            MA662.Laenge = Parsedouble(column[2]);
            MA662.Breite = Parsedouble(column[3]);
            // The texture always takes the enum's default value, since the record carries no code
            // for it.
            MA662.Texture = default(TextureType);
            MA662.X = 0;
            MA662.Y = 0;
            // Ids use the same rule as in the four-hundred methods: an empty Dict when no pairs
            // follow, and an exception on a repeated key.
            MA662.IdList = Dict.Any() ? new Model.Interface.PlanProcessModel.Dict(Dict) : new Model.Interface.PlanProcessModel.Dict();
            MA662.guid = new List<Guid>() { guid1 };

            streifen.AddBauteil(MA662);

            // The rectangle goes onto the last strip's part at index zaehler, so zaehler must
            // equal that strip's count before the add. kopfplanstreifenzaehler is not read in this
            // method.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = Parsedouble(column[3]) };
            // The caller must pass the return value into the next call for the same strip.
            zaehler++;

            return zaehler;
        }

        /// <summary>
        /// Same as ParseMA660 but builds an MA651, again in the last Laengskopf strip, with the
        /// same columns and no texture field.
        /// </summary>
        public int ParseMA650(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {


            var Dict = new Dictionary<int, int>();
            // This method uses the same pairing rule, starting at column 4: a trailing column
            // without a partner throws.
            for (int i = 4; i < column.Count(); i += 2)
            {
                Dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
            }
            var streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();
            var MA652 = new MA651();
            MA652.Bezeichnung = column[1];
            MA652.Laenge = Parsedouble(column[2]);
            MA652.Breite = Parsedouble(column[3]);
            MA652.Texture = default(TextureType);
            MA652.X = 0;
            MA652.Y = 0;
            MA652.IdList = Dict.Any() ? new Model.Interface.PlanProcessModel.Dict(Dict) : new Model.Interface.PlanProcessModel.Dict();
            MA652.guid = new List<Guid>() { guid1 };
            streifen.AddBauteil(MA652);

            // As in ParseMA660, the rectangle's length and width come from parsing columns 2 and 3
            // again, and they land on BauteilList[zaehler] of the last strip.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = Parsedouble(column[3]) };
            zaehler++;

            return zaehler;
        }
    }
}
