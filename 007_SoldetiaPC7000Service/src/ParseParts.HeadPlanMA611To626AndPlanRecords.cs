/*
 * Turns one split record line at a time into the plan model, always writing into the plan at the
 * 1-based position planzaehler in plaene.PlanList. Strip records (MA400, MA605) add a strip to the
 * main plan, the cross head or the length head, return kopfplanstreifenzaehler plus one and reset
 * the caller's part counter through ref. Part records (MA611, MA619, MA621, MA626) then append
 * parts to the last length-head strip and use that counter to find the part they just added. MA600
 * and MA700 rewrap the plan as a KopfPlan with a cut record before head strips are routed, while
 * MA205, MA220 and MA250 attach plan-wide parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;

namespace Soldetia.PC7000.Service
{
    public partial class ParseParts
    {
        /// <summary>
        /// Reads the name from column 1, length and width from columns 2 and 3, a texture code from
        /// column 4 and id pairs from column 5 on. The part goes into the last strip of the length
        /// head, so a length head must already exist. The returned value is zaehler plus one and
        /// becomes the next zaehler.
        /// </summary>
        public int ParseMA626(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            Dictionary<int, int> idList = new Dictionary<int, int>();

            // Columns are read as key/value pairs, so columns 5..8 give two entries: column 5 maps
            // to column 6 and column 7 to column 8. Dictionary.Add throws on a repeated key, so
            // each id may appear only once per record.
            for (int j = 5; j < column.Count(); j += 2)
            {
                idList.Add(Parseint(column[j]), Parseint(column[j + 1]));
            }

            // Looked up before the part is added, so the part always lands in the strip most
            // recently created by ParseMA605.
            IStreifen currentStrip = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();
            MA626 part = new MA626();
            part.Bezeichnung = column[1];
            part.Laenge = Parsedouble(column[2]);
            part.Breite = Parsedouble(column[3]);
            part.Texture = (Soldetia.PC7000.Model.Interface.PlanProcessModel.TextureType)Parseint(column[4]);
            // Position starts at the origin, and the plan model keeps no other placement for the
            // part.
            part.X = 0;
            part.Y = 0;
            // With no pairs after column 4 an empty Dict is used instead of wrapping the empty
            // dictionary.
            part.IdList = idList.Any() ? new Dict(idList) : new Dict();
            part.guid = new List<Guid>() { guid1 };
            currentStrip.AddBauteil(part);
            // The part is found again by index, so zaehler must equal the part's position in the
            // strip, for example 0 for the first part after a strip record reset the counter. The
            // rectangle repeats the parsed length and width with a fixed 0.3 stroke.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Soldetia.PC7000.Model.PlanProcessModel.Rectangle()
                                                                                          {
                                                                                              StrokeThickness = 0.3,
                                                                                              Laenge = Parsedouble(column[2]),
                                                                                              Breite = Parsedouble(column[3])
                                                                                          };
            zaehler++;
            return zaehler;
        }

        /// <summary>
        /// Parses exactly like ParseMA626 and writes the same fields to the same strip, but creates
        /// an MA621 part.
        /// </summary>
        public int ParseMA621(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            Dictionary<int, int> idList = new Dictionary<int, int>();

            for (int j = 5; j < column.Count(); j += 2)
            {
                idList.Add(Parseint(column[j]), Parseint(column[j + 1]));
            }

            IStreifen currentStrip = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();
            MA621 part = new MA621();
            part.Bezeichnung = column[1];
            part.Laenge = Parsedouble(column[2]);
            part.Breite = Parsedouble(column[3]);
            part.Texture = (TextureType)Parseint(column[4]);
            part.X = 0;
            part.Y = 0;
            part.IdList = idList.Any() ? new Dict(idList) : new Dict();
            part.guid = new List<Guid>() { guid1 };
            currentStrip.AddBauteil(part);
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Soldetia.PC7000.Model.PlanProcessModel.Rectangle()
                                                                                          {
                                                                                              StrokeThickness = 0.3,
                                                                                              Laenge = Parsedouble(column[2]),
                                                                                              Breite = Parsedouble(column[3])
                                                                                          };
            zaehler++;
            return zaehler;
        }

        /// <summary>
        /// Parses exactly like ParseMA626 and writes the same fields to the same strip, but creates
        /// an MA611 part.
        /// </summary>
        public int ParseMA611(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            Dictionary<int, int> idList = new Dictionary<int, int>();

            for (int j = 5; j < column.Count(); j += 2)
            {
                idList.Add(Parseint(column[j]), Parseint(column[j + 1]));
            }

            IStreifen currentStrip = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();
            MA611 part = new MA611();
            part.Bezeichnung = column[1];
            part.Laenge = Parsedouble(column[2]);
            part.Breite = Parsedouble(column[3]);
            part.Texture = (TextureType)Parseint(column[4]);
            part.X = 0;
            part.Y = 0;
            part.IdList = idList.Any() ? new Dict(idList) : new Dict();
            part.guid = new List<Guid>() { guid1 };
            currentStrip.AddBauteil(part);
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Soldetia.PC7000.Model.PlanProcessModel.Rectangle()
                                                                                          {
                                                                                              StrokeThickness = 0.3,
                                                                                              Laenge = Parsedouble(column[2]),
                                                                                              Breite = Parsedouble(column[3])
                                                                                          };
            zaehler++;
            return zaehler;
        }

        /// <summary>
        /// Unlike the other part parsers, this record carries no texture column, so the id pairs
        /// start one column earlier.
        /// </summary>
        public int ParseMA619(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            Dictionary<int, int> idList = new Dictionary<int, int>();

            // Pairs start at column 4 here, so a record with six columns yields the single entry
            // column 4 to column 5.
            for (int j = 4; j < column.Count(); j += 2)
            {
                idList.Add(Parseint(column[j]), Parseint(column[j + 1]));
            }

            IStreifen currentStrip = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();
            MA619 part = new MA619();
            part.Bezeichnung = column[1];
            part.Laenge = Parsedouble(column[2]);
            part.Breite = Parsedouble(column[3]);
            part.X = 0;
            part.Y = 0;
            part.IdList = idList.Any() ? new Dict(idList) : new Dict();
            part.guid = new List<Guid>() { guid1 };
            currentStrip.AddBauteil(part);
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Soldetia.PC7000.Model.PlanProcessModel.Rectangle()
                                                                                          {
                                                                                              StrokeThickness = 0.3,
                                                                                              Laenge = Parsedouble(column[2]),
                                                                                              Breite = Parsedouble(column[3])
                                                                                          };
            zaehler++;
            return zaehler;
        }

        /// <summary>
        /// Adds a cross strip built from column 1 and, with exactly three columns, column 2 as the
        /// second value, or 0 when that column is absent. Whether the cut record on the plan has a
        /// positive Mass decides the target: no cut or zero Mass puts the strip on the main plan,
        /// and a positive Mass puts it on the cross head.
        /// </summary>
        public int ParseMA400(Plaene plaene, int planzaehler, string[] column, int kopfplanstreifenzaehler, ref int zaehler)
        {
            // Three columns and no effective cut: the strip belongs to the main plan itself.
            if (column.Count() == 3 && (plaene.PlanList[planzaehler - 1].Trennschnitt == null || plaene.PlanList[planzaehler - 1].Trennschnitt.Mass == 0))
            {
                if (!(plaene.PlanList[planzaehler - 1] is QuerstreifenHauptPlan))
                {
                    // The plan is rebuilt as a cross-strip main plan, and the panel's width and
                    // length edges are exchanged to match. Top width takes right length and bottom
                    // width takes left length, and left and right length take the old top and
                    // bottom widths.
                    QuerstreifenHauptPlan mainPlan = new QuerstreifenHauptPlan(plaene.PlanList[planzaehler - 1]);
                    var oldRectWidth = mainPlan.Plattendaten.BesBreiteOben;
                    var oldRectLenght = mainPlan.Plattendaten.BesBreiteUnten;
                    mainPlan.Plattendaten.BesBreiteOben = mainPlan.Plattendaten.BesLaengeRechts;
                    mainPlan.Plattendaten.BesBreiteUnten = mainPlan.Plattendaten.BesLaengeLinks;
                    mainPlan.Plattendaten.BesLaengeLinks = oldRectWidth;
                    mainPlan.Plattendaten.BesLaengeRechts = oldRectLenght;
                    // The later lines read the plan back at planzaehler - 1, so the replacement
                    // has to end up at that index again.
                    plaene.PlanList.RemoveAt(planzaehler - 1);
                    plaene.AddPlan(mainPlan);
                }
                plaene.PlanList[planzaehler - 1].AddStreifen(new Querstreifen(new MA400(Parsedouble(column[1]), Parsedouble(column[2]))));
                // Once any strip reports a positive free-cut width, the owning plan or head is
                // flagged, and later strips with zero width never clear the flag.
                if (plaene.PlanList[planzaehler - 1].StreifenList.Last().Streifendaten.Freischnittbreite > 0)
                {
                    plaene.PlanList[planzaehler - 1].Freischnitt = true;
                }
            }
            else if (column.Count() == 3 && plaene.PlanList[planzaehler - 1].Trennschnitt != null && plaene.PlanList[planzaehler - 1].Trennschnitt.Mass > 0)
            {
                // The cross head may not exist yet, so it is created on demand before the strip
                // is added.
                if (plaene.PlanList[planzaehler - 1].Querkopf == null)
                {
                    plaene.PlanList[planzaehler - 1].Querkopf = new Querkopf();
                }
                plaene.PlanList[planzaehler - 1].Querkopf.AddStreifen(new QuerkopfStreifen(new MA400(Parsedouble(column[1]), Parsedouble(column[2]))));
                if (plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last().Streifendaten.Freischnittbreite > 0)
                {
                    plaene.PlanList[planzaehler - 1].Querkopf.Freischnitt = true;
                }
            }
            else if (plaene.PlanList[planzaehler - 1].Trennschnitt == null || plaene.PlanList[planzaehler - 1].Trennschnitt.Mass == 0)
            {
                if (!(plaene.PlanList[planzaehler - 1] is QuerstreifenHauptPlan))
                {
                    QuerstreifenHauptPlan mainPlan = new QuerstreifenHauptPlan(plaene.PlanList[planzaehler - 1]);
                    var oldRectWidth = mainPlan.Plattendaten.BesBreiteOben;
                    var oldRectLenght = mainPlan.Plattendaten.BesBreiteUnten;
                    mainPlan.Plattendaten.BesBreiteOben = mainPlan.Plattendaten.BesLaengeRechts;
                    mainPlan.Plattendaten.BesBreiteUnten = mainPlan.Plattendaten.BesLaengeLinks;
                    mainPlan.Plattendaten.BesLaengeLinks = oldRectWidth;
                    mainPlan.Plattendaten.BesLaengeRechts = oldRectLenght;
                    plaene.PlanList.RemoveAt(planzaehler - 1);
                    plaene.AddPlan(mainPlan);
                }
                plaene.PlanList[planzaehler - 1].AddStreifen(new Querstreifen(new MA400(Parsedouble(column[1]), 0)));
                if (plaene.PlanList[planzaehler - 1].StreifenList.Last().Streifendaten.Freischnittbreite > 0)
                {
                    plaene.PlanList[planzaehler - 1].Freischnitt = true;
                }
            }
            else
            {
                // ParseMA600 also sets a cut without creating a cross head, so the head may still
                // be missing here.
                if (plaene.PlanList[planzaehler - 1].Querkopf == null)
                {
                    plaene.PlanList[planzaehler - 1].Querkopf = new Querkopf();
                }
                plaene.PlanList[planzaehler - 1].Querkopf.AddStreifen(new QuerkopfStreifen(new MA400(Parsedouble(column[1]), 0)));
                if (plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last().Streifendaten.Freischnittbreite > 0)
                {
                    plaene.PlanList[planzaehler - 1].Querkopf.Freischnitt = true;
                }
            }

            // Resetting zaehler makes the part parsers start indexing at 0 in the strip that was
            // just opened.
            kopfplanstreifenzaehler++;
            zaehler = 0;
            return kopfplanstreifenzaehler;
        }

        /// <summary>
        /// Opens a new length-head strip from column 1 and, with exactly three columns, column 2,
        /// otherwise 0. The length head must have been created by ParseMA600 first, or this throws
        /// before any strip is added.
        /// </summary>
        public int ParseMA605(Plaene plaene, int planzaehler, string[] column, int kopfplanstreifenzaehler, ref int zaehler)
        {
            if (column.Count() == 3)
            {
                plaene.PlanList[planzaehler - 1].Laengskopf.AddStreifen(new LaengskopfStreifen(new MA605(Parsedouble(column[1]), Parsedouble(column[2]))));
            }
            else
            {
                plaene.PlanList[planzaehler - 1].Laengskopf.AddStreifen(new LaengskopfStreifen(new MA605(Parsedouble(column[1]), 0)));
            }

            // Mirrors the free-cut flag handling of ParseMA400, but on the length head.
            if (plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().Streifendaten.Freischnittbreite > 0)
            {
                plaene.PlanList[planzaehler - 1].Laengskopf.Freischnitt = true;
            }
            kopfplanstreifenzaehler++;
            zaehler = 0;
            return kopfplanstreifenzaehler;
        }

        /// <summary>
        /// Rewraps the current plan as a KopfPlan with an MA700 cut from column 1 and gives it a
        /// fresh cross head. Any cross head from earlier records is dropped by this.
        /// </summary>
        public void ParseMA700(Plaene plaene, int planzaehler, string[] column)
        {
            // The wrapper is built from the old plan before that plan is removed, and the cut is
            // set before AddPlan. Reading the plan back at planzaehler - 1 assumes AddPlan puts it
            // at that index.
            KopfPlan planProcessModelPlan = new KopfPlan(plaene.PlanList[planzaehler - 1]);
            plaene.PlanList.RemoveAt(planzaehler - 1);
            planProcessModelPlan.Trennschnitt = new MA700(Parsedouble(column[1]));
            plaene.AddPlan(planProcessModelPlan);
            plaene.PlanList[planzaehler - 1].Querkopf = new Querkopf();
        }

        /// <summary>
        /// Same rewrap as ParseMA700, but with an MA600 cut and a fresh length head. ParseMA605 and
        /// the part parsers depend on that head.
        /// </summary>
        public void ParseMA600(Plaene plaene, int planzaehler, string[] column)
        {
            KopfPlan planProcessModelPlan = new KopfPlan(plaene.PlanList[planzaehler - 1]);
            plaene.PlanList.RemoveAt(planzaehler - 1);
            planProcessModelPlan.Trennschnitt = new MA600(Parsedouble(column[1]));
            plaene.AddPlan(planProcessModelPlan);
            plaene.PlanList[planzaehler - 1].Laengskopf = new Laengskopf();
        }

        /// <summary>
        /// Builds the saw technology record for the plan; the column count selects the layout.
        /// </summary>
        public void ParseMA220(string[] column, Plaene plaene, int planzaehler)
        {
            MA220 recipe;
            // Seven columns or fewer means the short layout with no material group, and the six
            // values sit in columns 1 to 6.
            if (column.Length <= 7)
            {
                recipe = new MA220
                {
                    Saegeblattdrehzahl = Parsedouble(column[1]),
                    Vorritzsaegedrehzahl = Parsedouble(column[2]),
                    Saegewagenvorschub = Parsedouble(column[3]),
                    DruckBalken = Parsedouble(column[4]),
                    PaketKlemmer = Parsedouble(column[5]),
                    Anpresser = Parsedouble(column[6])
                };
            }
            else
            {
                // The long layout shifts the same six values one column right to make room for the
                // material group in column 1.
                recipe = new MA220
                {
                    Materialgruppe = column[1],
                    Saegeblattdrehzahl = Parsedouble(column[2]),
                    Vorritzsaegedrehzahl = Parsedouble(column[3]),
                    Saegewagenvorschub = Parsedouble(column[4]),
                    DruckBalken = Parsedouble(column[5]),
                    PaketKlemmer = Parsedouble(column[6]),
                    Anpresser = Parsedouble(column[7])
                };

                // Each optional field is read only if its column exists, so a ten-column record
                // sets both Ausrichter values and leaves the Funktion flags, blade overhang and
                // Stufen unset.
                if (column.Length > 8)
                {
                    recipe.Ausrichter1 = Parsedouble(column[8]);
                }
                if (column.Length > 9)
                {
                    recipe.Ausrichter2 = Parsedouble(column[9]);
                }
                if (column.Length > 10)
                {
                    // Only the value 1 turns a function on. Any other number, including 2, leaves
                    // it off.
                    recipe.Funktion1 = Parseint(column[10]) == 1;
                }
                if (column.Length > 11)
                {
                    recipe.Funktion2 = Parseint(column[11]) == 1;
                }
                if (column.Length > 12)
                {
                    recipe.Funktion3 = Parseint(column[12]) == 1;
                }
                if (column.Length > 13)
                {
                    recipe.Saegeblattueberstand = Parsedouble(column[13]);
                }
                if (column.Length > 14)
                {
                    recipe.Stufen = Parseint(column[14]);
                }
            }

            // Data counts as valid if any of the six core values is positive, and the optional
            // fields play no part in this. A record of all zeros stays marked invalid but is still
            // stored.
            if (recipe.Saegeblattdrehzahl > 0 || recipe.Vorritzsaegedrehzahl > 0 || recipe.Saegewagenvorschub > 0 || recipe.Anpresser > 0 || recipe.DruckBalken > 0 || recipe.PaketKlemmer > 0)
            {
                recipe.TechnologyDataIsValid = true;
            }

            plaene.PlanList[planzaehler - 1].Techdaten = recipe;
        }

        /// <summary>
        /// Needs at least nine columns: columns 1 to 4 hold the main plan trim and columns 5 to 8
        /// the head part trim, each in the order left, right, top, bottom.
        /// </summary>
        public void ParseMA250(string[] column, Plaene plaene, int planzaehler)
        {
            ITrimMeasures trimMeasures = new TrimMeasures();
            trimMeasures.BesMassHauptplanLinks = Parsedouble(column[1]);
            trimMeasures.BesMassHauptplanRechts = Parsedouble(column[2]);
            trimMeasures.BesMassHauptplanOben = Parsedouble(column[3]);
            trimMeasures.BesMassHauptplanUnten = Parsedouble(column[4]);
            trimMeasures.BesMassKopfteilLinks = Parsedouble(column[5]);
            trimMeasures.BesMassKopfteilRechts = Parsedouble(column[6]);
            trimMeasures.BesMassKopfteilOben = Parsedouble(column[7]);
            trimMeasures.BesMassKopfteilUnten = Parsedouble(column[8]);

            plaene.PlanList[planzaehler - 1].BesaeumMasse = trimMeasures;
        }

        /// <summary>
        /// Builds phase parameters whose fields each carry a value and an Enable flag. A field
        /// counts only when its column exists and is not empty.
        /// </summary>
        public void ParseMA205(string[] column, Plaene plaene, int planzaehler)
        {
            IPhasenparameter parameter = new Soldetia.PC7000.Model.PlanProcessModel.Allgemein.MA205();
            parameter.Beschickungstyp.Value = Parseint(column[1]);
            // An empty column still gets whatever Parseint returns as its value, but is marked
            // disabled.
            parameter.Beschickungstyp.Enable = !String.IsNullOrEmpty(column[1]);

            // Later fields stay disabled unless their columns are present, so a short record
            // leaves them off rather than unset.
            parameter.Stapelplatz.Enable = false;
            parameter.Vorritzer.Enable = false;
            parameter.Bearbeitung.Enable = false;
            parameter.Fraeseart.Enable = false;

            // The checks are nested, so a field is read only when every column before it exists.
            // For example, a four-column record enables at most Beschickungstyp, Stapelplatz and
            // Vorritzer.
            if (column.Count() > 2)
            {
                parameter.Stapelplatz.Value = Parseint(column[2]);
                parameter.Stapelplatz.Enable = !String.IsNullOrEmpty(column[2]);

                if (column.Count() > 3)
                {
                    parameter.Vorritzer.Value = Parseint(column[3]) == 1;
                    parameter.Vorritzer.Enable = !String.IsNullOrEmpty(column[3]);

                    if (column.Count() > 4)
                    {
                        // The meaning is inverted: a 0 in column 4 sets Bearbeitung to true, and
                        // any other number sets it to false.
                        parameter.Bearbeitung.Value = Parseint(column[4]) == 0;
                        parameter.Bearbeitung.Enable = !String.IsNullOrEmpty(column[4]);

                        if (column.Count() > 5)
                        {
                            // The comparison is case-sensitive. FS maps to 1 and TS to 2, and any
                            // other text, including lower case, gives 0 with the field disabled.
                            if (column[5] == "FS")
                            {
                                parameter.Fraeseart.Value = 1;
                                parameter.Fraeseart.Enable = true;
                            }
                            else if (column[5] == "TS")
                            {
                                parameter.Fraeseart.Value = 2;
                                parameter.Fraeseart.Enable = true;
                            }
                            else
                            {
                                parameter.Fraeseart.Value = 0;
                                parameter.Fraeseart.Enable = false;
                            }
                        }
                    }
                }
            }

            plaene.PlanList[planzaehler - 1].Phasenparameter = parameter;
        }
    }
}
