/*
 * Turns split text records into the plan model held by Plaene. ParseMA300 opens a new strip on the
 * current plan, and ParseMA310 and ParseMA311 append a part to the last strip of that plan. The
 * current plan is always PlanList[planzaehler - 1], so planzaehler counts from 1. When that plan
 * is a KopfPlan, strips and parts go to its Hauptplan instead of the plan itself, and a
 * QuerstreifenHauptPlan is first rebuilt as a KopfPlan when a strip record arrives. The part
 * counter zaehler is shared by the calls: ParseMA300 resets it to 0, and each part call writes the
 * part's rectangle at that index and returns it plus one, so a strip record must come before its
 * parts.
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
        /// Reads a part record: column[1] is the name, column[2] the length, column[3] the width,
        /// and column[4] an integer cast to TextureType. From column[5] on, pairs of integers
        /// become the keys and values of the part's IdList. column[0] is not read. The return value
        /// is the next part index for the same strip.
        /// </summary>
        public int ParseMA311(Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, Guid guid1, int zaehler, bool firstMA = false)
        {
            IDictionary<int, int> componentIDs;
            // Both branches build the same part. They differ only in the target strip, and
            // FirstInPlan is set only in this branch.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                componentIDs = new Dictionary<int, int>();
                // Pairs are read two columns at a time. Dictionary.Add throws on a repeated key,
                // so each key may occur once per record. Example: columns 5 to 8 holding 3, 1, 7,
                // 2 give {3→1, 7→2}.
                for (int i = 5; i < column.Count(); i = i + 2)
                {
                    componentIDs.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                IStreifen streifen = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();
                MA311 bauteile = new MA311();
                bauteile.Bezeichnung = column[1];
                bauteile.Laenge = Parsedouble(column[2]);
                bauteile.Breite = Parsedouble(column[3]);
                bauteile.Texture = (TextureType)Parseint(column[4]);
                bauteile.X = 0;
                bauteile.Y = 0;
                // With no pairs the part gets an empty Dict instead of one built from the empty
                // dictionary.
                bauteile.IdList = componentIDs.Any() ? new Dict(componentIDs) : new Dict();
                bauteile.guid = new List<Guid> { guid1 };
                bauteile.FirstInPlan = firstMA;
                streifen.AddBauteil(bauteile);
                // The rectangle is set through BauteilList[zaehler] of the same last strip. That
                // is the part just added only while zaehler equals the number of parts the strip
                // held before this call, and ParseMA300 resetting zaehler to 0 keeps this true.
                // Example: the first part after a strip record has zaehler 0, gets BauteilList[0],
                // and the method returns 1.
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect = new Soldetia.PC7000.Model.PlanProcessModel.Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                }; ;
            }
            else
            {
                componentIDs = new Dictionary<int, int>();
                for (int i = 5; i < column.Count(); i = i + 2)
                {
                    componentIDs.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                // Other plans hold their strips directly, so the part goes to the plan's own last
                // strip and FirstInPlan keeps its default.
                IStreifen streifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                MA311 bauteile = new MA311();
                bauteile.Bezeichnung = column[1];
                bauteile.Laenge = Parsedouble(column[2]);
                bauteile.Breite = Parsedouble(column[3]);
                bauteile.Texture = (TextureType)Parseint(column[4]);
                bauteile.X = 0;
                bauteile.Y = 0;
                bauteile.IdList = componentIDs.Any() ? new Dict(componentIDs) : new Dict();
                bauteile.guid = new List<Guid> { guid1 };
                streifen.AddBauteil(bauteile);
                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect = new Soldetia.PC7000.Model.PlanProcessModel.Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                }; ;
            }
            // The incremented counter is only returned, so the caller must pass it back in for the
            // next part.
            zaehler++;
            return zaehler;
        }

        /// <summary>
        /// Works like ParseMA311 for a record without a texture column: the id pairs start at
        /// column 4, Texture is fixed to 0, and the part is still built as an MA311.
        /// </summary>
        public int ParseMA310(Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, Guid guid1, int zaehler, bool firstMA = false)
        {
            IDictionary<int, int> componentIDs;
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                componentIDs = new Dictionary<int, int>();
                for (int i = 4; i < column.Count(); i = i + 2)
                {
                    componentIDs.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                IStreifen streifen = plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last();
                MA311 bauteile = new MA311();
                bauteile.Bezeichnung = column[1];
                bauteile.Laenge = Parsedouble(column[2]);
                bauteile.Breite = Parsedouble(column[3]);
                bauteile.Texture = 0;
                bauteile.X = 0;
                bauteile.Y = 0;
                bauteile.IdList = componentIDs.Any() ? new Dict(componentIDs) : new Dict();
                bauteile.guid = new List<Guid> { guid1 };
                bauteile.FirstInPlan = firstMA;
                streifen.AddBauteil(bauteile);
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().BauteilList[zaehler].rect = new Soldetia.PC7000.Model.PlanProcessModel.Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                }; ;
            }
            else
            {
                componentIDs = new Dictionary<int, int>();
                for (int i = 4; i < column.Count(); i = i + 2)
                {
                    componentIDs.Add(Parseint(column[i]), Parseint(column[i + 1]));
                }
                IStreifen streifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                MA311 bauteile = new MA311();
                bauteile.Bezeichnung = column[1];
                bauteile.Laenge = Parsedouble(column[2]);
                bauteile.Breite = Parsedouble(column[3]);
                bauteile.Texture = 0;
                bauteile.X = 0;
                bauteile.Y = 0;
                bauteile.IdList = componentIDs.Any() ? new Dict(componentIDs) : new Dict();
                bauteile.guid = new List<Guid> { guid1 };
                streifen.AddBauteil(bauteile);
                plaene.PlanList[planzaehler - 1].StreifenList.Last().BauteilList[zaehler].rect = new Soldetia.PC7000.Model.PlanProcessModel.Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                }; ;
            }
            zaehler++;
            return zaehler;
        }

        /// <summary>
        /// Reads a strip record. column[1] is the strip width, and column[2] is the Freischnitt
        /// width only when the record has exactly three columns; otherwise that width is 0. The
        /// incremented hauptplanstreifenzaehler is returned, while zaehler is reset through ref so
        /// part indices restart at 0 in the new strip.
        /// </summary>
        public int ParseMA300(ref Plaene plaene, int planzaehler, string[] column, int hauptplanstreifenzaehler, ref int zaehler)
        {
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                // A KopfPlan without strips first gets a Hauptplan whose plate copies the plan's
                // plate and GUID, shortened by the Trennschnitt measure. Example: length 2800 and
                // Mass 4.4 give 2795.6.
                if (plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList == null || !plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Any())
                {
                    HauptPlan tempHauptplan = new HauptPlan();
                    tempHauptplan.Plattendaten = new MA200(plaene.PlanList[planzaehler - 1].Plattendaten);
                    tempHauptplan.PlanGuid = plaene.PlanList[planzaehler - 1].PlanGuid;
                    tempHauptplan.Plattendaten.Laenge = tempHauptplan.Plattendaten.Laenge - plaene.PlanList[planzaehler - 1].Trennschnitt.Mass;
                    plaene.PlanList[planzaehler - 1].Hauptplan = new HauptPlan(tempHauptplan);
                }
                MA300 streifendaten;
                if (column.Count() == 3)
                {
                    streifendaten = new MA300
                    {
                        Streifenbreite = Parsedouble(column[1]),
                        Freischnittbreite = Parsedouble(column[2])
                    };
                }
                else
                {
                    streifendaten = new MA300
                    {
                        Streifenbreite = Parsedouble(column[1]),
                        Freischnittbreite = 0
                    };
                }
                // The strip is created without data, and its data is then assigned on the last
                // entry, which is the strip just added.
                plaene.PlanList[planzaehler - 1].Hauptplan.AddStreifen(new HauptplanStreifen(null));
                plaene.PlanList[planzaehler - 1].Hauptplan.StreifenList.Last().Streifendaten = streifendaten;
                // Any positive Freischnitt width marks the whole plan, and a later strip with
                // width 0 does not clear the flag.
                if (streifendaten.Freischnittbreite > 0)
                {
                    plaene.PlanList[planzaehler - 1].Freischnitt = true;
                }
                hauptplanstreifenzaehler++;
                zaehler = 0;
            }
            else if (plaene.PlanList[planzaehler - 1] is QuerstreifenHauptPlan)
            {
                // A QuerstreifenHauptPlan is replaced by a new KopfPlan. The strips read so far
                // become the Querkopf, and the rest of the plate, turned by a quarter, becomes the
                // Hauptplan that receives this strip.
                IPlan tempPlanList = plaene.PlanList[planzaehler - 1];
                KopfPlan tempPlan = new KopfPlan();
                tempPlan.Hauptplan = new HauptPlan();
                tempPlan.Querkopf = new Querkopf();
                tempPlan.Plattendaten = new MA200(tempPlanList.Plattendaten);
                tempPlan.ComponentIDs = new List<int>(tempPlanList.ComponentIDs);
                tempPlan.Techdaten = new MA220(tempPlanList.Techdaten);
                // This replaces the Querkopf created a few lines above with one built from the old
                // plan.
                tempPlan.Querkopf = new Querkopf(plaene.PlanList[planzaehler - 1]);
                tempPlan.PlanGuid = tempPlanList.PlanGuid;
                double abfall = 0;
                // abfall is the plate width used up by the existing cross strips, where each strip
                // counts its width, its Freischnitt width and one saw blade width. Example: strips
                // of 600 and 400 with Freischnitt 0 and 10 and a blade of 4.4 give 604.4 + 414.4 =
                // 1018.8.
                foreach (IStreifen ist in tempPlanList.StreifenList)
                {
                    abfall = abfall + ist.Streifendaten.Streifenbreite + ist.Streifendaten.Freischnittbreite + tempPlanList.Plattendaten.Saegeblattbreite;
                }

                //Drehung Besäumabfall
                double tempdouble = tempPlan.Plattendaten.BesBreiteOben;
                // Top and bottom width trims change places with left and right length trims,
                // because the rest of the plate is turned for the Hauptplan.
                double tempdouble2 = tempPlan.Plattendaten.BesBreiteUnten;
                tempPlan.Plattendaten.BesBreiteOben = tempPlan.Plattendaten.BesLaengeLinks;
                tempPlan.Plattendaten.BesBreiteUnten = tempPlan.Plattendaten.BesLaengeRechts;
                tempPlan.Plattendaten.BesLaengeLinks = tempdouble;
                tempPlan.Plattendaten.BesLaengeRechts = tempdouble2;

                // Querkopf and Hauptplan each get an MA200 built from the turned plate before
                // their sizes are overwritten. With the example above and an old plate of Laenge
                // 2800 and Breite 2070, the Querkopf is 1018.8 wide, and the Hauptplan is 1051.2
                // long and 2800 wide.
                tempPlan.Querkopf.Plattendaten = new MA200(tempPlan.Plattendaten);
                tempPlan.Hauptplan.Plattendaten = new MA200(tempPlan.Plattendaten);
                tempPlan.Querkopf.Plattendaten.Breite = abfall;
                tempPlan.Hauptplan.Plattendaten.Laenge = tempPlanList.Plattendaten.Breite - abfall;
                tempPlan.Hauptplan.Plattendaten.Breite = tempPlanList.Plattendaten.Laenge;
                // The Hauptplan's trims come from the old plan's BesaeumMasse, not from the
                // swapped plate values.
                tempPlan.Hauptplan.Plattendaten.BesBreiteUnten = tempPlanList.BesaeumMasse.BesMassHauptplanUnten;
                tempPlan.Hauptplan.Plattendaten.BesBreiteOben = tempPlanList.BesaeumMasse.BesMassHauptplanOben;
                tempPlan.Hauptplan.Plattendaten.BesLaengeLinks = tempPlanList.BesaeumMasse.BesMassHauptplanLinks;
                tempPlan.Hauptplan.Plattendaten.BesLaengeRechts = tempPlanList.BesaeumMasse.BesMassHauptplanRechts;
                //Drehung Besäumabfall Ende

                double tempDouble1 = tempPlan.Plattendaten.Breite;
                // The KopfPlan's own plate then swaps Breite and Laenge as well.
                tempPlan.Plattendaten.Breite = tempPlan.Plattendaten.Laenge;
                tempPlan.Plattendaten.Laenge = tempDouble1;
                // Later lines address the new plan at the same index planzaehler - 1. This holds
                // only when the removed plan was the last entry and AddPlan appends.
                plaene.PlanList.RemoveAt(planzaehler - 1);
                plaene.AddPlan(tempPlan);
                MA300 streifendaten;
                if (column.Count() == 3)
                {
                    streifendaten = new MA300
                    {
                        Streifenbreite = Parsedouble(column[1]),
                        Freischnittbreite = Parsedouble(column[2])
                    };
                }
                else
                {
                    streifendaten = new MA300
                    {
                        Streifenbreite = Parsedouble(column[1]),
                        Freischnittbreite = 0
                    };
                }
                // In this branch the strip gets its data through the constructor, and Freischnitt
                // is flagged on both the Hauptplan and the plan.
                plaene.PlanList[planzaehler - 1].Hauptplan.AddStreifen(new HauptplanStreifen(streifendaten));
                if (streifendaten.Freischnittbreite > 0)
                {
                    plaene.PlanList[planzaehler - 1].Hauptplan.Freischnitt = true;
                    plaene.PlanList[planzaehler - 1].Freischnitt = true;
                }
                hauptplanstreifenzaehler++;
                zaehler = 0;
            }
            else
            {
                MA300 streifendaten;
                if (column.Count() == 3)
                {
                    streifendaten = new MA300
                    {
                        Streifenbreite = Parsedouble(column[1]),
                        Freischnittbreite = Parsedouble(column[2])
                    };
                }
                else
                {
                    streifendaten = new MA300
                    {
                        Streifenbreite = Parsedouble(column[1]),
                        Freischnittbreite = 0
                    };
                }
                // Any other plan type takes the strip directly in its own StreifenList.
                plaene.PlanList[planzaehler - 1].AddStreifen(new HauptplanStreifen(null));
                plaene.PlanList[planzaehler - 1].StreifenList.Last().Streifendaten = streifendaten;
                if (streifendaten.Freischnittbreite > 0)
                {
                    plaene.PlanList[planzaehler - 1].Freischnitt = true;
                }
                hauptplanstreifenzaehler++;
                zaehler = 0;
            }
            // hauptplanstreifenzaehler is a value parameter, so the caller sees the increment only
            // through this return value.
            return hauptplanstreifenzaehler;
        }
    }
}
