/*
 * Turns one split text row into a part in a plan's last strip. Each method reads the name from
 * column 1, the length from column 2 and the width from column 3, collects the trailing columns as
 * integer id pairs, builds the part object and adds it to the strip. It then sets the part's
 * outline rectangle through BauteilList[zaehler]. The strip is the last one of the plan's
 * Hauptplan when the plan at planzaehler - 1 is a KopfPlan, and the plan's own last strip
 * otherwise. The caller threads zaehler through successive calls, each call returning it raised by
 * one, and ParseMA319 also reads the _restToPart field to choose which part type it builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Service
{
    public partial class ParseParts
    {
        /// <summary>
        /// Adds one part row to the last strip and returns the index for the next row.
        /// Precondition: zaehler must equal the strip's BauteilList count before the add, because
        /// the outline is written through BauteilList[zaehler]. Otherwise it lands on another part
        /// or throws. The caller must pass the returned value back in for the next row of the same
        /// strip.
        /// </summary>
        public int ParseMA325(Model.PlanProcessModel.Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, Guid guid1, int zaehler)
        {
            // planzaehler is 1-based. For a KopfPlan the part goes into the last strip of its
            // Hauptplan, not into the KopfPlan's own strips.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                // Id pairs for the KopfPlan case. For a row of 8 columns the loop takes
                // (column[4], column[5]) and (column[6], column[7]), then stops at ii = 8. A row
                // of exactly 4 columns leaves the dictionary empty.
                var dictHA = new Dictionary<int, int>();
                // Columns from index 4 onward are read as (key, value) pairs for IdList. An odd
                // number of trailing columns makes column[ii + 1] throw IndexOutOfRangeException.
                // A key repeated within one row makes Dictionary.Add throw ArgumentException.
                for (var ii = 4; ii < column.Count(); ii = ii + 2)
                {
                    // Each pair's first column becomes the dictionary key and the second its
                    // value, both through Parseint.
                    dictHA.Add(Parseint(column[ii]), Parseint(column[ii + 1]));
                }

                // A KopfPlan here needs a Hauptplan with at least one strip, because LINQ Last()
                // throws InvalidOperationException on an empty sequence.
                var lastStreifen = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();

                // This row produces an MA326 with no texture. X and Y start at 0 and are not
                // derived from the row. When no id pairs were read, the parameterless Dict
                // constructor is used instead of wrapping the empty dictionary.
                var element = new MA326()
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = TextureType.NoTexture,
                    X = 0,
                    Y = 0,
                    IdList = dictHA.Any() ? new Dict(dictHA) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                // The outline is set afterwards by index into the strip's BauteilList, not on
                // element directly. That is why the zaehler precondition matters.
                lastStreifen.AddBauteil(element);
                // The outline repeats the part's length and width so the drawn rectangle matches
                // the part size.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().
                     BauteilList[zaehler].rect = new Rectangle
                     {
                         StrokeThickness = 0.3,
                         Laenge = Parsedouble(column[2]),
                         Breite = Parsedouble(column[3])
                     };
                // The raised value is what the caller must pass for the next row of this strip.
                zaehler = zaehler + 1;

            }
            else
            {
                // Non-KopfPlan path: the same steps, but on the plan's own strips, so the
                // Hauptplan is not touched.
                var dictHA = new Dictionary<int, int>();
                for (var ii = 4; ii < column.Count(); ii = ii + 2)
                {
                    dictHA.Add(Parseint(column[ii]), Parseint(column[ii + 1]));
                }

                // The plan itself must have at least one strip, or Last() throws.
                var lastStreifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();

                var element = new MA326()
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = TextureType.NoTexture,
                    X = 0,
                    Y = 0,
                    IdList = dictHA.Any() ? new Dict(dictHA) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                lastStreifen.AddBauteil(element);
                // Same indexed outline write as in the KopfPlan branch, with the rectangle
                // matching the part's length and width.
                plaene.PlanList[planzaehler - 1]
                    .StreifenList.Last().BauteilList[zaehler].rect = new Rectangle
                    {
                        StrokeThickness = 0.3,
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3])
                    };
                zaehler = zaehler + 1;
            }
            // Both branches raise zaehler exactly once, so every call returns the input plus one
            // unless it throws first.
            return zaehler;
        }

        /// <summary>
        /// Same layout as ParseMA325 except column 4 holds the texture. Because of that, the id
        /// pairs start at index 5.
        /// </summary>
        public int ParseMA321(Model.PlanProcessModel.Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, Guid guid1, int zaehler)
        {
            // The target strip is chosen the same way as in ParseMA325: the Hauptplan's last strip
            // for a KopfPlan, the plan's own last strip otherwise.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var dictHA = new Dictionary<int, int>();
                // Pairs start at index 5 here. With 9 columns the pairs are (5, 6) and (7, 8). An
                // even column count leaves a lone last column, and reading column[ii + 1] for it
                // throws.
                for (var ii = 5; ii < column.Count(); ii = ii + 2)
                {
                    dictHA.Add(Parseint(column[ii]), Parseint(column[ii + 1]));
                }

                // Requires the KopfPlan's Hauptplan to have a strip, as in the other methods.
                var lastStreifen = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();

                // The texture is a plain cast of the parsed integer. C# does not check enum casts,
                // so a number outside TextureType's defined members is stored as it is.
                var element = new MA321()
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dictHA.Any() ? new Dict(dictHA) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                // The part is added first, so that BauteilList[zaehler] on the next statement can
                // find it.
                lastStreifen.AddBauteil(element);
                // The outline gets stroke 0.3 and repeats the row's length and width.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().
                BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };
                // Advance the counter for the next row of this strip.
                zaehler = zaehler + 1;
            }
            else
            {
                // Non-KopfPlan path for an MA321 row with a texture column.
                var dictHA = new Dictionary<int, int>();
                // Same offset-5 pair reading as the KopfPlan branch above.
                for (var ii = 5; ii < column.Count(); ii = ii + 2)
                {
                    dictHA.Add(Parseint(column[ii]), Parseint(column[ii + 1]));
                }

                // The plan's own last strip receives the part.
                var lastStreifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();

                // Built the same way as in the KopfPlan branch, including the unchecked texture
                // cast.
                var element = new MA321()
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dictHA.Any() ? new Dict(dictHA) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                // Added before the indexed outline write, as in every branch.
                lastStreifen.AddBauteil(element);
                // Outline through the index, with the same size as the part.
                plaene.PlanList[planzaehler - 1]
                    .StreifenList.Last().BauteilList[zaehler].rect = new Rectangle
                    {
                        StrokeThickness = 0.3,
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3])
                    };
                // Exactly one part was added, so the counter moves by one.
                zaehler = zaehler + 1;
            }
            // The caller feeds this value back as zaehler for the next row.
            return zaehler;
        }

        /// <summary>
        /// Produces an MA321 like ParseMA321, but this row has no texture column. The texture is
        /// fixed to NoTexture and the id pairs start at index 4.
        /// </summary>
        public int ParseMA320(Model.PlanProcessModel.Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, Guid guid1, int zaehler)
        {
            // The layout matches ParseMA325; only the class built differs (MA321 instead of
            // MA326).
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                // With no texture column, the pairs begin right after the width at index 4.
                var dictHA = new Dictionary<int, int>();
                for (var ii = 4; ii < column.Count(); ii = ii + 2)
                {
                    dictHA.Add(Parseint(column[ii]), Parseint(column[ii + 1]));
                }

                // KopfPlan rows go to the Hauptplan's last strip.
                var lastStreifen = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();

                // An MA321 whose texture is forced to NoTexture instead of being read from the
                // row.
                var element = new MA321()
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = TextureType.NoTexture,
                    X = 0,
                    Y = 0,
                    IdList = dictHA.Any() ? new Dict(dictHA) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                // Added before the outline is set through BauteilList[zaehler].
                lastStreifen.AddBauteil(element);
                // The outline dimensions repeat columns 2 and 3.
                plaene.PlanList[planzaehler - 1]
                    .Hauptplan.StreifenList.Last()
                    .BauteilList[zaehler].rect = new Rectangle
                    {
                        StrokeThickness = 0.3,
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3])
                    };
                // One part added, so the counter moves by one.
                zaehler = zaehler + 1;
            }
            else
            {
                // Plan-own-strip path, otherwise identical to the KopfPlan branch.
                var dictHA = new Dictionary<int, int>();
                for (var ii = 4; ii < column.Count(); ii = ii + 2)
                {
                    // A key repeated within the row throws here, as in the other loops.
                    dictHA.Add(Parseint(column[ii]), Parseint(column[ii + 1]));
                }

                // The last strip of the plan itself.
                var lastStreifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();

                // Same MA321 setup with the texture fixed.
                var element = new MA321()
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = TextureType.NoTexture,
                    X = 0,
                    Y = 0,
                    IdList = dictHA.Any() ? new Dict(dictHA) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                // Added first, so that the index write below reaches this part.
                lastStreifen.AddBauteil(element);
                // Outline through the index, sized like the part.
                plaene.PlanList[planzaehler - 1].StreifenList.Last().
                    BauteilList[zaehler].rect = new Rectangle
                    {
                        StrokeThickness = 0.3,
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3])
                    };
                // Counter raised once for this row.
                zaehler = zaehler + 1;
            }
            // Returns the next index for this strip.
            return zaehler;
        }

        /// <summary>
        /// With _restToPart set, the row becomes a regular MA311 part instead of an MA319. firstMA
        /// is written to FirstInPlan only in the KopfPlan branch.
        /// </summary>
        public int ParseMA319(Model.PlanProcessModel.Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, Guid guid1, int zaehler, bool firstMA = false)
        {
            //Texturen ignorieren/entfernen
            if ((plaene.PlanList[planzaehler - 1] is KopfPlan))
            {
                // The id pairs are read before the _restToPart branch, so both part types get the
                // same IdList.
                var dictHA = new Dictionary<int, int>();
                for (var ii = 4; ii < column.Count(); ii = ii + 2)
                {
                    dictHA.Add(Parseint(column[ii]), Parseint(column[ii + 1]));
                }

                // _restToPart is a field of this partial class, not a parameter, so its value at
                // call time decides the part type for every row parsed.
                if (_restToPart)
                {
                    var restLaenge = Parsedouble(column[2]);
                    // The part is made 0.1 shorter than the row states, e.g. a length of 500.0
                    // becomes 499.9. The outline below uses the same shortened length, so part and
                    // rectangle stay equal.
                    restLaenge -= 0.1;
                    // Resolved after the length is computed. Either way it is the Hauptplan's last
                    // strip.
                    var lastStreifen = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();

                    // No Texture is assigned here, so the MA311 keeps whatever its own default is.
                    var element = new MA311()
                    {
                        Bezeichnung = column[1],
                        Laenge = restLaenge,
                        Breite = Parsedouble(column[3]),
                        X = 0,
                        Y = 0,
                        IdList = dictHA.Any() ? new Dict(dictHA) : new Dict(),
                        guid = new List<Guid>() { guid1 },
                        FirstInPlan = firstMA
                    };
                    // Added to the strip before the indexed outline write.
                    lastStreifen.AddBauteil(element);
                    // The rectangle uses restLaenge, not column[2], so it matches the shortened
                    // part.
                    plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().
                        BauteilList[zaehler].rect = new Rectangle
                        {
                            StrokeThickness = 0.3,
                            Laenge = restLaenge,
                            Breite = Parsedouble(column[3])
                        };
                }
                else
                {
                    // Without _restToPart the same strip is used, but an MA319 is built.
                    var lastStreifen = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();

                    // The MA319 keeps the full length from column 2, and its texture is set to
                    // NoTexture.
                    var element = new MA319()
                    {
                        Bezeichnung = column[1],
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3]),
                        Texture = TextureType.NoTexture,
                        X = 0,
                        Y = 0,
                        IdList = dictHA.Any() ? new Dict(dictHA) : new Dict(),
                        guid = new List<Guid>() { guid1 },
                        FirstInPlan = firstMA
                    };
                    // Added before its outline is set by index.
                    lastStreifen.AddBauteil(element);
                    // Outline sized from the unshortened row values.
                    plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().
                        BauteilList[zaehler].rect = new Rectangle
                        {
                            StrokeThickness = 0.3,
                            Laenge = Parsedouble(column[2]),
                            Breite = Parsedouble(column[3])
                        };
                }

                // Incremented once in both branches, because exactly one part was added either
                // way.
                zaehler = zaehler + 1;
            }
            else
            {
                // Non-KopfPlan path, with the pairs again read before the part type is chosen.
                var dictHA = new Dictionary<int, int>();
                for (var ii = 4; ii < column.Count(); ii = ii + 2)
                {
                    // Dictionary.Add throws on a key repeated in the same row.
                    dictHA.Add(Parseint(column[ii]), Parseint(column[ii + 1]));
                }

                // The same field decides the part type here.
                if (_restToPart)
                {
                    // Length parsed from column 2, before it is shortened.
                    var restLaenge = Parsedouble(column[2]);
                    // Same shortening as in the KopfPlan branch: 0.1 is taken off the stated
                    // length, and the outline follows it.
                    restLaenge -= 0.1;
                    // The plan's own last strip; it must exist for Last() to succeed.
                    var lastStreifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();

                    // firstMA is not applied in this branch, so FirstInPlan keeps the MA311's own
                    // default.
                    var element = new MA311()
                    {
                        Bezeichnung = column[1],
                        Laenge = restLaenge,
                        Breite = Parsedouble(column[3]),
                        X = 0,
                        Y = 0,
                        IdList = dictHA.Any() ? new Dict(dictHA) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    };
                    // Added first, as the indexed write relies on the part sitting at zaehler.
                    lastStreifen.AddBauteil(element);
                    // The outline follows the shortened length.
                    plaene.PlanList[planzaehler - 1].StreifenList.Last().
                        BauteilList[zaehler].rect = new Rectangle
                        {
                            StrokeThickness = 0.3,
                            Laenge = restLaenge,
                            Breite = Parsedouble(column[3])
                        };
                }
                else
                {

                    // The MA319 keeps the full stated length and has its texture cleared.
                    var lastStreifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();

                    // As in the KopfPlan branch, but FirstInPlan is left unset.
                    var element = new MA319()
                    {
                        Bezeichnung = column[1],
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3]),
                        Texture = TextureType.NoTexture,
                        X = 0,
                        Y = 0,
                        IdList = dictHA.Any() ? new Dict(dictHA) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    };
                    // Added before the indexed outline write.
                    lastStreifen.AddBauteil(element);
                    // The outline uses the row's full length and width.
                    plaene.PlanList[planzaehler - 1].StreifenList.Last().
                        BauteilList[zaehler].rect = new Rectangle
                        {
                            StrokeThickness = 0.3,
                            Laenge = Parsedouble(column[2]),
                            Breite = Parsedouble(column[3])
                        };
                }

                // Raised once for whichever part type was added.
                zaehler = zaehler + 1;
            }
            // Returns the index the caller passes for the next row in this strip.
            return zaehler;
        }
    }
}
