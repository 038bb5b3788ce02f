/*
 * Builds one part from a split record line and hangs it on the last strip of the current plan, for
 * the MA419, MA410, MA461 and MA451 families. Each method first checks whether the plan at
 * planzaehler - 1 is a KopfPlan. It then reads the name and two dimensions from columns 1 to 3 and
 * collects the trailing integer pairs into an id map. The part is added to the last strip of the
 * Querkopf, or of the plan itself, and a Rectangle is set on the part at index zaehler of the
 * strip at kopfplanstreifenzaehler - 1. The caller must keep the returned counter, which is
 * zaehler plus one, and pass it to the next call on the same strip.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Soldetia.PC7000.Service
{
    public partial class ParseParts
    {
        /// <summary>
        /// Parst die MA419-Bauteile
        /// </summary>
        public int ParseMA419(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            // planzaehler is one-based. A KopfPlan puts its parts on the strips of its Querkopf,
            // while any other plan, marked längsplan below, puts them on its own StreifenList.
            // Column 0 is not read here.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                Dictionary<int, int> dict = new Dictionary<int, int>();
                // Columns from index 4 onward are read as key/value pairs, so with 8 columns the
                // loop reads (4,5) and (6,7). An odd number of trailing columns makes column[i +
                // 1] run past the array and throw, and a repeated key makes Dictionary.Add throw.
                for (int i = 4; i < column.Count(); i += 2)
                {
                    dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                // _restToPart is a field of the partial class. When it is true, the part's length
                // is column 3 minus 0.1, so a column value of 250 becomes 249.9.
                if (_restToPart == true)
                {
                    double contourheight = Parsedouble(column[3]);
                    contourheight -= 0.1;
                    // The part is added to the last strip, but the rectangle below is set through
                    // index kopfplanstreifenzaehler - 1. Both reach the same part only when that
                    // index names the last strip and zaehler equals the part's position in its
                    // BauteilList.
                    IStreifen _streifenOut = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                    // The KopfPlan variant sets no Texture, unlike the MA419Q built for other
                    // plans.
                    MA419 smallrect = new MA419
                    {
                        Bezeichnung = column[1],
                        Breite = Parsedouble(column[2]),
                        Laenge = contourheight,
                        X = 0,
                        Y = 0,
                        IdList = dict.Any() ? new Dict(dict) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    };
                    _streifenOut.AddBauteil(smallrect);
                    // Here the rectangle's axes are swapped relative to the part: column 2 becomes
                    // Laenge and the reduced height becomes Breite.
                    plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = contourheight };
                }
                else
                {
                    // Without _restToPart, column 3 is used as the length unchanged.
                    IStreifen _streifenOut = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                    MA419 smallrect = new MA419
                    {
                        Bezeichnung = column[1],
                        Breite = Parsedouble(column[2]),
                        Laenge = Parsedouble(column[3]),
                        X = 0,
                        Y = 0,
                        IdList = dict.Any() ? new Dict(dict) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    };
                    _streifenOut.AddBauteil(smallrect);
                    // The axes are swapped as in the branch above, with the unreduced column 3 as
                    // Breite.
                    plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = Parsedouble(column[3]) };
                }
                // The counter moves on by one, so the next part on this strip gets the next
                // BauteilList index.
                zaehler++;
            }
            else
            {// längsplan
                // Id pairs are parsed the same way as in the KopfPlan branch, starting at column
                // 4.
                Dictionary<int, int> dict = new Dictionary<int, int>();
                for (int i = 4; i < column.Count(); i += 2)
                {
                    dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                if (_restToPart == true)
                {
                    double contourheight = Parsedouble(column[3]);
                    contourheight -= 0.1;
                    IStreifen _streifenOut = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                    // On a non-KopfPlan plan the part is an MA419Q with vertical grain.
                    MA419Q smallrect = new MA419Q
                    {
                        Bezeichnung = column[1],
                        Breite = Parsedouble(column[2]),
                        Laenge = contourheight,
                        Texture = TextureType.grainvertical,
                        X = 0,
                        Y = 0,
                        IdList = dict.Any() ? new Dict(dict) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    };
                    _streifenOut.AddBauteil(smallrect);
                    // Here the rectangle keeps the part's axes: column 2 as Breite and the reduced
                    // height as Laenge.
                    plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Breite = Parsedouble(column[2]), Laenge = contourheight };

                }
                else
                {
                    IStreifen _streifenOut = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                    MA419Q smallrect = new MA419Q
                    {
                        Bezeichnung = column[1],
                        Breite = Parsedouble(column[2]),
                        Laenge = Parsedouble(column[3]),
                        Texture = TextureType.grainvertical,
                        X = 0,
                        Y = 0,
                        IdList = dict.Any() ? new Dict(dict) : new Dict(),
                        guid = new List<Guid>() { guid1 }
                    };
                    _streifenOut.AddBauteil(smallrect);
                    plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Breite = Parsedouble(column[2]), Laenge = Parsedouble(column[3]) };
                }
                zaehler++;
            }
            // Every path returns the incoming counter plus one. Bad input surfaces as an exception
            // from parsing, indexing or Dictionary.Add, not as a special return value.
            return zaehler;
        }

        /// <summary>
        /// Parst die MA410-Bauteile
        /// </summary>
        public int ParseMA410(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            // The column layout and pair parsing are the same as in ParseMA419, but there is no
            // _restToPart branch, so the length is always column 3 as parsed.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                Dictionary<int, int> dict = new Dictionary<int, int>();
                for (int i = 4; i < column.Count(); i += 2)
                {
                    dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                IStreifen _streifenOut = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                // In the KopfPlan branch this method builds an MA411, not an MA410, with vertical
                // grain.
                MA411 smallrect = new MA411
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.grainvertical,
                    X = 0,
                    Y = 0,
                    IdList = dict.Any() ? new Dict(dict) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                _streifenOut.AddBauteil(smallrect);
                // The KopfPlan rectangle takes column 2 as Laenge and column 3 as Breite, the
                // reverse of the part's own fields.
                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = Parsedouble(column[3]) };

                zaehler++;
            }
            else
            {// längsplan
                Dictionary<int, int> dict = new Dictionary<int, int>();
                for (int i = 4; i < column.Count(); i += 2)
                {
                    dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }

                IStreifen _streifenOut = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                // Other plans receive an MA410Q with vertical grain.
                MA410Q smallrect = new MA410Q
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.grainvertical,
                    X = 0,
                    Y = 0,
                    IdList = dict.Any() ? new Dict(dict) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                _streifenOut.AddBauteil(smallrect);
                // This rectangle keeps the part's axes, matching the MA410Q's Breite and Laenge.
                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Breite = Parsedouble(column[2]), Laenge = Parsedouble(column[3]) };

                zaehler++;
            }
            // The caller stores this incremented counter for the next part on the strip.
            return zaehler;
        }

        /// <summary>
        /// Parst die MA461-Bauteile
        /// </summary>
        public int ParseMA461(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                Dictionary<int, int> dict = new Dictionary<int, int>();
                // Column 4 holds the texture in this layout, so id pairs start at column 5. With 9
                // columns the loop reads (5,6) and (7,8), and an even column count throws on the
                // last column[i + 1].
                for (int i = 5; i < column.Count(); i += 2)
                {
                    dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                IStreifen _streifenOut = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                // Texture is the integer in column 4 cast to TextureType. The cast does not check
                // the value, so a number with no named member is stored as it is.
                MA461 smallrect = new MA461
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = (TextureType) Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dict.Any() ? new Dict(dict) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                _streifenOut.AddBauteil(smallrect);
                // The KopfPlan rectangle again swaps the axes: column 2 as Laenge and column 3 as
                // Breite.
                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = Parsedouble(column[3]) };
                zaehler++;
            }
            else
            {// längsplan
                Dictionary<int, int> dict = new Dictionary<int, int>();
                for (int i = 5; i < column.Count(); i += 2)
                {
                    dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }

                IStreifen _streifenOut = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                // Other plans receive an MA460Q with the same fields and texture.
                MA460Q smallrect = new MA460Q
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dict.Any() ? new Dict(dict) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                _streifenOut.AddBauteil(smallrect);
                // This rectangle keeps the part's axes.
                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Breite = Parsedouble(column[2]), Laenge = Parsedouble(column[3]) };

                zaehler++;
            }
            // The method returns zaehler plus one on both branches.
            return zaehler;
        }

        /// <summary>
        /// Parst die MA451-Bauteile
        /// </summary>
        public int ParseMA451(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            // This method mirrors ParseMA461 in column layout, texture handling and rectangle
            // axes; only the part types differ.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                Dictionary<int, int> dict = new Dictionary<int, int>();
                // Id pairs start at column 5, after the texture column.
                for (int i = 5; i < column.Count(); i += 2)
                {
                    dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                IStreifen _streifenOut = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                // KopfPlan parts of this family are built as MA451.
                MA451 smallrect = new MA451 
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dict.Any() ? new Dict(dict) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                _streifenOut.AddBauteil(smallrect);
                // The axes are swapped for the KopfPlan rectangle, as in the other methods.
                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Laenge = Parsedouble(column[2]), Breite = Parsedouble(column[3]) };
                zaehler++;
            }
            else
            {// längsplan
                Dictionary<int, int> dict = new Dictionary<int, int>();
                for (int i = 5; i < column.Count(); i += 2)
                {
                    dict.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }

                IStreifen _streifenOut = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                // Other plans receive an MA450Q.
                MA450Q smallrect = new MA450Q
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = (TextureType)Parseint(column[4]),
                    X = 0,
                    Y = 0,
                    IdList = dict.Any() ? new Dict(dict) : new Dict(),
                    guid = new List<Guid>() { guid1 }
                };
                _streifenOut.AddBauteil(smallrect);
                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle { StrokeThickness = 0.3, Breite = Parsedouble(column[2]), Laenge = Parsedouble(column[3]) };

                zaehler++;
            }
            // The method returns zaehler plus one, which the caller needs for the next part on
            // this strip.
            return zaehler;
        }
    }
}
