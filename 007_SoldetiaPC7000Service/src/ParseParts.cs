/*
 * Turns one split record row into a part on the last strip of a plan, for four record shapes. Each
 * method finds the target plan at position planzaehler - 1: for a KopfPlan the part goes on the
 * last strip of its Hauptplan, otherwise on the plan's own last strip. Columns 1 to 3 give the
 * name, length and width, and the trailing columns are read in pairs into a Dict. The new part
 * then gets a Rectangle of the same size, looked up by the running index zaehler, which the caller
 * must keep in step with the strip's part list and feed back from each return value.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soldetia.PC7000.Service
{
    /// <summary>
    /// Service for parsing Files
    /// </summary>
    public partial class ParseParts
    {
        /// <summary>
        /// Set only by the constructor that takes a service; the parameterless constructor leaves
        /// it null.
        /// </summary>
        private readonly PlanProcessModelService _planProcessModelService;
        bool _planisInch,_unitIsMillimeter, _restToPart;
        public ParseParts(PlanProcessModelService planProcessModelService)
        {
            _planProcessModelService = planProcessModelService;
        }

        /// <summary>
        /// Leaves _planProcessModelService null, so nothing in this class that needs the service
        /// may run on an instance made this way.
        /// </summary>
        public ParseParts()
        {
            
        }

        /// <summary>
        /// Handles a row without a texture column: the pairs start at column 4 and the part is an
        /// MA361 with Texture fixed to unbekannt. Returns zaehler + 1 so the caller can pass it in
        /// for the next row.
        /// </summary>
        public int ParseMA360(Plaene plaene, int planzaehler, string[] column,int hauptplanstreifenzaehler, Guid guid1, int zaehler, TextureType texture = TextureType.unbekannt)
        {
            // planzaehler is 1-based, so the plan at index planzaehler - 1 is the current one; 0
            // or a value past the list end throws ArgumentOutOfRangeException.
            if(plaene.PlanList[planzaehler-1] is KopfPlan)
            {
                var id = new Dict();
                // Reads the trailing fields as key/value pairs, for example columns
                // "7","2","9","1" from index 4 on give two entries keyed by Parseint("7") and
                // Parseint("9"); an odd number of trailing fields makes column[t + 1] run past the
                // array end and throw IndexOutOfRangeException.
                for (var t = 4; t < column.Count(); t+=2)
                {
                    id.Add(Parseint(column[t]), Parseint(column[t + 1]));
                }
                // Position starts at 0,0, and guid holds only guid1. Either branch of the IdList
                // choice builds a new Dict, so a row with no pairs still gets its own empty Dict.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().AddBauteil(
                    new MA361()
                    {
                        Bezeichnung = column[1],
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3]),
                        Texture = TextureType.unbekannt,
                        X = 0,
                        Y = 0,
                        IdList =id.Any() ? new Dict(id) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    });

                // Looks the new part up by zaehler rather than taking the last element, so zaehler
                // must equal the index the part just took in BauteilList; if it drifts, the
                // outline lands on another part or the index throws.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };

                // The incremented index is what the next call on the same strip must receive.
                zaehler++;
            }
            else
            {
                var id = new Dict();
                for (var t = 4; t < column.Count(); t += 2)
                {
                    id.Add(Parseint(column[t]), Parseint(column[t + 1]));
                }
                // Same steps as the KopfPlan branch, but on the plan's own last strip;
                // StreifenList must hold at least one strip, or Last() throws
                // InvalidOperationException.
                plaene.PlanList[planzaehler - 1].StreifenList.Last().AddBauteil(
                    new MA361()
                    {
                        Bezeichnung = column[1],
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3]),
                        Texture = TextureType.unbekannt,
                        X = 0,
                        Y = 0,
                        IdList = id.Any() ? new Dict(id) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    });

                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };
                zaehler++;
            }

            // Both branches add exactly one part, so the result is always the input zaehler plus
            // one.
            return zaehler;

        }

        /// <summary>
        /// Same as ParseMA360 except that column 4 holds the texture, so the ID pairs start at
        /// column 5.
        /// </summary>
        public int ParseMA361(Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, Guid guid1, int zaehler, TextureType texture = TextureType.unbekannt)
        {
            if (plaene.PlanList[planzaehler-1] is KopfPlan)
            {
                var id = new Dict();
                // Starting at 5 skips the texture field; a row with only five columns yields an
                // empty Dict.
                for (var t = 5; t < column.Count(); t += 2)
                {
                    id.Add(Parseint(column[t]), Parseint(column[t + 1]));
                }
                // Casting the parsed int to TextureType does not check it against the declared
                // enum members, so any integer in column 4 is stored as it is.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().AddBauteil(
                    new MA361()
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = id.Any()?new Dict(id): new Dict(),
                    guid = new List<Guid>() { guid1 }
                });

                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };

                zaehler++;
            }
            else
            {
                var id = new Dict();
                for (var t = 5; t < column.Count(); t += 2)
                {
                    id.Add(Parseint(column[t]), Parseint(column[t + 1]));
                }
                plaene.PlanList[planzaehler - 1].StreifenList.Last().AddBauteil(
                    new MA361()
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture =(TextureType) Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = id.Any() ? new Dict(id) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                });

                // The Rectangle repeats the part's length and width by parsing columns 2 and 3
                // again, with a fixed stroke thickness of 0.3.
                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };
                zaehler++;
            }

            return zaehler;
        }

        /// <summary>
        /// Builds an MA351 part from a row with no texture column: the pairs start at column 4 and
        /// Texture is fixed to unbekannt, as in ParseMA360.
        /// </summary>
        public int ParseMA350(Plaene plaene, int planzaehler, string[] column,
            int hauptplanstreifenzaehler, Guid guid1, int zaehler, TextureType texture = TextureType.unbekannt)
        {
            if (plaene.PlanList[planzaehler-1] is KopfPlan)
            {
                var id = new Dict();
                for (var t = 4; t < column.Count(); t += 2)
                {
                    id.Add(Parseint(column[t]), Parseint(column[t + 1]));
                }
                // Only the part type differs from ParseMA360; the column layout and the zaehler
                // contract are the same.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().AddBauteil(
                    new MA351()
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = TextureType.unbekannt,
                    X = 0,
                    Y = 0,
                    IdList = id.Any() ? new Dict(id) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                });

                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };

                zaehler++;
            }
            else
            {
                var id = new Dict();
                for (var t = 4; t < column.Count(); t += 2)
                {
                    id.Add(Parseint(column[t]), Parseint(column[t + 1]));
                }
                // Same row layout as the KopfPlan branch above; only the target strip differs.
                plaene.PlanList[planzaehler - 1].StreifenList.Last().AddBauteil(
                    new MA351()
                    {
                        Bezeichnung = column[1],
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3]),
                        Texture = TextureType.unbekannt,
                        X = 0,
                        Y = 0,
                        IdList = id.Any() ? new Dict(id) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    });

                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };
                zaehler++;
            }

            return zaehler;
        }

        /// <summary>
        /// Builds an MA351 part from a row whose column 4 holds the texture, with the ID pairs from
        /// column 5 on, mirroring ParseMA361.
        /// </summary>
        public int ParseMA351(Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, Guid guid1, int zaehler, TextureType texture = TextureType.unbekannt)
        {
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var id = new Dict();
                for (var t = 5; t < column.Count(); t += 2)
                {
                    id.Add(Parseint(column[t]), Parseint(column[t + 1]));
                }
                // The texture comes from column 4 through an unchecked enum cast, so it does not
                // need to be a named TextureType member.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().AddBauteil(
                    new MA351()
                    {
                        Bezeichnung = column[1],
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3]),
                        Texture = (TextureType)Parseint(column[4]),
                        X = 0,
                        Y = 0,
                        IdList = id.Any() ? new Dict(id) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    });

                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };

                zaehler++;
            }
            else
            {
                var id = new Dict();
                // Pairs start at column 5 here as well, so the same even-count rule applies to the
                // fields after the texture.
                for (var t = 5; t < column.Count(); t += 2)
                {
                    id.Add(Parseint(column[t]), Parseint(column[t + 1]));
                }
                plaene.PlanList[planzaehler - 1].StreifenList.Last().AddBauteil(
                    new MA351()
                    {
                        Bezeichnung = column[1],
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3]),
                        Texture = (TextureType)Parseint(column[4]),
                        X = 0,
                        Y = 0,
                        IdList = id.Any() ? new Dict(id) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    });

                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };
                zaehler++;
            }

            // The result is again the input zaehler plus one, for the next row added to this
            // strip.
            return zaehler;
        }

    }


}
