/*
 * Turns one split row of a plan file into a part and appends it to the last strip of the current
 * plan. The 341, 331 and 326 rows carry a numeric texture code in column 4 and id pairs from
 * column 5 on. The 340 and 330 rows have no texture column, get TextureType.Gerade and read their
 * pairs from column 4. A 340 row becomes an MA341 and a 330 row becomes an MA331. The caller
 * passes the running part index zaehler and must feed the returned value into the next call, so
 * that each rectangle is attached to the part just added.
 */
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soldetia.PC7000.Service
{
    public partial class ParseParts
    {
        /// <summary>
        /// Reads a 341 row: column 1 is the name, columns 2 and 3 are length and width, column 4 is
        /// the texture code, and later columns form key/value pairs. planzaehler is one-based, so
        /// planzaehler - 1 addresses the current plan. zaehler must equal the index the new part
        /// will take in the target strip's BauteilList, and the method returns zaehler + 1.
        /// </summary>
        public int ParseMA341(Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler,
                    System.Guid guid1, int zaehler)
        {
            // A KopfPlan holds its strips under Hauptplan, so its parts go there, while any other
            // plan takes them in its own StreifenList; both branches then run the same steps.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                Dict dict1 = new Dict();
                // Pairs are read two columns at a time: a row of nine columns gives x = 5 and x =
                // 7, so columns 5/6 and 7/8 become two entries and the loop ends at x = 9. A
                // five-column row leaves the Dict empty. The trailing columns must come in pairs,
                // since with an odd count column[x + 1] reads past the array and throws
                // IndexOutOfRangeException.
                for (int x = 5; x < column.Count(); x = x + 2)
                {
                    dict1.Add(Parseint(column[x]), Parseint(column[x + 1]));
                }

                // Only the last strip is used, so a row must arrive after the strip it belongs to
                // has been created; with an empty StreifenList, Last() throws
                // InvalidOperationException.
                IStreifen streifen1 = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();
                // Every part starts at position 0,0. The id list gets a fresh Dict built from the
                // collected pairs, or a new empty one when the row had none, and the row's guid is
                // the only entry of the guid list. The texture code is cast to TextureType without
                // a range check, so a code outside the enum's named values is stored as it is.
                MA341 ma341 = new MA341
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dict1.Any() ? new Dict(dict1) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                streifen1.AddBauteil(ma341);
                // The rectangle is reached through BauteilList[zaehler] rather than the ma341
                // reference, so it lands on the new part only while zaehler matches that part's
                // position in the last strip. Columns 2 and 3 are parsed again, giving the
                // rectangle the part's own length and width and a stroke of 0.3.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect =
                    new Rectangle
                    {
                        StrokeThickness = 0.3,
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3])
                    };
                // Raised only after the rectangle is set, so the returned value is the index the
                // next part in this strip will take.
                zaehler++;
            }
            else
            {
                // Same steps as the KopfPlan branch, applied to the plan's own last strip.
                Dict dict2 = new Dict();
                for (int x = 5; x < column.Count(); x = x + 2)
                {
                    dict2.Add(Parseint(column[x]), Parseint(column[x + 1]));
                }

                IStreifen streifen2 = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                MA341 ma341 = new MA341
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dict2.Any() ? new Dict(dict2) : new Dict(),
                    guid = new List<Guid>() { guid1 } 
                };
                streifen2.AddBauteil(ma341);
                // Here too the index must match the position AddBauteil gave the part in this
                // strip.
                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect =
                        new Rectangle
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
        /// 340 rows have no texture column, so column 4 already starts the id pairs, and the result
        /// is an MA341 with straight texture.
        /// </summary>
        public int ParseMA340(Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, Guid guid1, int zaehler, 
                    Soldetia.PC7000.Model.Interface.PlanProcessModel.TextureType texture = TextureType.Gerade)
        {
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                Dict dict1 = new Dict();
                // Starting at 4, an eight-column row gives x = 4 and x = 6, so columns 4/5 and 6/7
                // become two entries.
                for (int x = 4; x < column.Count(); x = x + 2)
                {
                    dict1.Add(Parseint(column[x]), Parseint(column[x + 1]));
                }

                IStreifen streifen1 = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();
                // Built as the same MA341 type that 341 rows produce, so the two row kinds differ
                // only in texture and pair offset.
                MA341 myPoly = new MA341
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = TextureType.Gerade, // Weil im 340er-Plan keine Textur angegeben ist, wird gerade eingesetzt
                    X = 0,
                    Y = 0,
                    IdList = dict1.Any() ? new Dict(dict1) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };

                streifen1.AddBauteil(myPoly);
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect =
                    new Rectangle
                    {
                        StrokeThickness = 0.3,
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3])
                    };
                // Returned to the caller as the index for the next part.
                zaehler++;
            }
            else
            {
                Dict dict2 = new Dict();
                for (int x = 4; x < column.Count(); x = x + 2)
                {
                    dict2.Add(Parseint(column[x]), Parseint(column[x + 1]));
                }

                // Target strip for a plan that is not a KopfPlan.
                IStreifen streifen2 = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                MA341 ma341 = new MA341
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = TextureType.Gerade, // Weil im 340er-Plan keine Textur angegeben ist, wird gerade eingesetzt
                    X = 0,
                    Y = 0,
                    IdList = dict2.Any() ? new Dict(dict2) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                streifen2.AddBauteil(ma341);
                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect =
                    new Rectangle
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
        /// 331 rows share the 341 layout, with the texture code in column 4 and pairs from column
        /// 5, but produce MA331 parts.
        /// </summary>
        public int ParseMA331(Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, Guid guid1, int zaehler)
        {
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                Dict dict1 = new Dict();
                // A row of seven columns yields one pair, from columns 5 and 6.
                for (int x = 5; x < column.Count(); x = x + 2)
                {
                    dict1.Add(Parseint(column[x]), Parseint(column[x + 1]));
                }

                IStreifen streifen1 = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();
                MA331 ma331 = new MA331
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dict1.Any() ? new Dict(dict1) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                streifen1.AddBauteil(ma331);
                // The rectangle takes length and width from columns 2 and 3, like the part, and
                // relies on zaehler being the part's index.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect =
                    new Rectangle
                    {
                        StrokeThickness = 0.3,
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3])
                    };
                zaehler++;
            }
            else
            {
                Dict dict2 = new Dict();
                for (int x = 5; x < column.Count(); x = x + 2)
                {
                    dict2.Add(Parseint(column[x]), Parseint(column[x + 1]));
                }

                // Target strip for plans other than KopfPlan.
                IStreifen streifen2 = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                MA331 ma331 = new MA331
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dict2.Any() ? new Dict(dict2) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                streifen2.AddBauteil(ma331);
                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect =
                        new Rectangle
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
        /// 330 rows relate to 331 rows as 340 rows relate to 341 rows: there is no texture column,
        /// pairs start at column 4, and the result is an MA331 with straight texture.
        /// </summary>
        public int ParseMA330(Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, System.Guid guid1, int zaehler)
        {
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                Dict dict1 = new Dict();
                // A six-column row yields one pair, from columns 4 and 5.
                for (int x = 4; x < column.Count(); x = x + 2)
                {
                    dict1.Add(Parseint(column[x]), Parseint(column[x + 1]));
                }

                IStreifen streifen1 = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();
                MA331 ma331 = new MA331
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = TextureType.Gerade, // Weil im 330er-Plan keine Textur angegeben ist, wird gerade eingesetzt
                    X = 0,
                    Y = 0,
                    IdList = dict1.Any() ? new Dict(dict1) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                streifen1.AddBauteil(ma331);
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect =
                    new Rectangle
                    {
                        StrokeThickness = 0.3,
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3])
                    };
                // The caller carries this value into the next call for the same strip.
                zaehler++;
            }
            else
            {
                Dict dict2 = new Dict();
                for (int x = 4; x < column.Count(); x = x + 2)
                {
                    dict2.Add(Parseint(column[x]), Parseint(column[x + 1]));
                }

                IStreifen streifen2 = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                // Uses the same type and fixed texture as the KopfPlan branch, so a 330 row gives
                // the same part wherever it lands.
                MA331 ma331 = new MA331
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = TextureType.Gerade, // Weil im 330er-Plan keine Textur angegeben ist, wird gerade eingesetzt
                    X = 0,
                    Y = 0,
                    IdList = dict2.Any() ? new Dict(dict2) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                streifen2.AddBauteil(ma331);
                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect =
                    new Rectangle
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
        /// 326 rows follow the 341 layout, with the texture code in column 4 and pairs from column
        /// 5, and produce MA326 parts.
        /// </summary>
        public int ParseMA326(Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, System.Guid guid1, int zaehler)
        {
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                // The pairs are gathered in a standard Dictionary and then copied into a Dict, so
                // a key repeated within one row throws ArgumentException at Add.
                IDictionary<int, int> dict1 = new Dictionary<int, int>();
                for (int x = 5; x < column.Count(); x = x + 2)
                {
                    dict1.Add(Parseint(column[x]), Parseint(column[x + 1]));
                }

                IStreifen streifen1 = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();
                // The texture code is cast to TextureType unchecked, as in the other rows that
                // carry one.
                MA326 ma326 = new MA326
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dict1.Any() ? new Dict(dict1) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                streifen1.AddBauteil(ma326);
                // zaehler must equal the new part's position in the Hauptplan's last strip for the
                // rectangle to land on it.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect =
                    new Rectangle
                    {
                        StrokeThickness = 0.3,
                        Laenge = Parsedouble(column[2]),
                        Breite = Parsedouble(column[3])
                    };
                zaehler++;
            }
            else
            {
                // Same Dictionary-based gathering as in the KopfPlan branch, with the same
                // behaviour on a repeated key.
                IDictionary<int, int> dict2 = new Dictionary<int, int>();
                for (int x = 5; x < column.Count(); x = x + 2)
                {
                    dict2.Add(Parseint(column[x]), Parseint(column[x + 1]));
                }

                IStreifen streifen2 = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                MA326 ma326 = new MA326
                {
                    Bezeichnung = column[1],
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dict2.Any() ? new Dict(dict2) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                streifen2.AddBauteil(ma326);
                // The rectangle mirrors the part's length and width with a 0.3 stroke.
                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect =
                        new Rectangle
                        {
                            StrokeThickness = 0.3,
                            Laenge = Parsedouble(column[2]),
                            Breite = Parsedouble(column[3])
                        };
                zaehler++;
            }
            // Returns the incremented index, which the caller needs for its next call.
            return zaehler;
        }   
    }    
}
