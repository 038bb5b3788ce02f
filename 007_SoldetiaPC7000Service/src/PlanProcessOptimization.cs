/*
 * Turns sawing optimization input into cutting-plan models, fills and optimizes main-plan stripes,
 * saves plans, and parses saved plan files back into OptimizationInfoData. The delimiter, saw
 * blade width and trim measure arrive through Messenger requests in the constructor and are shared
 * by every builder. Refresh numbers the parts first, then builds the main plan and an optional
 * cross or lengthwise head, and lets Positioning and an axis swap finish the cross-head geometry.
 * OpenOptimization reads one record per line, keyed by its first column, and a unit flag from an
 * early record changes how later numbers are parsed.
 */
namespace Soldetia.PC7000.Service
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;

    using Soldetia.PC7000.Model.Interface.PlanProcessModel;
    using Soldetia.PC7000.Model.PlanProcessModel;
    using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;
    using Soldetia.PC7000.Service.Interface;
    using Soldetia.PC7000.Service.Interface.OptimizationComponents;
    using Soldetia.Shared.Common;
    using Soldetia.Shared.Common.Composition;
    using Soldetia.Shared.Common.Extensions;
    using Soldetia.Shared.Common.Ude;
    using Soldetia.Shared.UIService.Interface;
    using Soldetia.Shared.WPF.Localization;

    using GalaSoft.MvvmLight.Messaging;

    using Rect = Soldetia.PC7000.Service.Interface.OptimizationComponents.Rect;

    /// <summary>
    /// MEF exports this class as IPlanProcessOptimization. The fields below are filled by Messenger
    /// replies in the constructor or reset inside the public methods, so one instance carries state
    /// between calls: the inch flag and part parser set by one OpenOptimization call stay in place
    /// until the next call replaces them.
    /// </summary>
    [Export(typeof(IPlanProcessOptimization))]
    public class PlanProcessOptimization : IPlanProcessOptimization
    {
        /// <summary>
        /// True only while the file being read declared inch units in its MA000 record. Parsedouble
        /// consults it for every numeric column, so records read before the MA000 line are taken as
        /// given and those after it are converted; OpenOptimization clears it at the start of every
        /// read.
        /// </summary>
        private bool _planIsInch;

        /// <summary>
        /// Part parser for MA010 records. OpenOptimization and Refresh both replace it with a fresh
        /// instance on entry, so no parser state carries over from an earlier file.
        /// </summary>
        private ParseParts _parseParts;

        /// <summary>
        /// Column separator for the line split in OpenOptimization. It stays as the Messenger reply
        /// or the fallback chosen in the constructor; SaveOptimization passes its own literal
        /// separator to Save.
        /// </summary>
        private string _delimiter;

        /// <summary>
        /// Kerf added between neighbouring pieces and stripes in all position and size arithmetic
        /// here. It starts with the constructor reply, and Refresh asks again for each entry, so a
        /// changed setting reaches plans rebuilt later without creating a new instance.
        /// </summary>
        private double _sawBladeWidth;

        /// <summary>
        /// Edge trim that Optimize writes to all four trim fields of each plate; Refresh and Fill
        /// take their trims from OptimizationInfoData instead.
        /// </summary>
        private double _trimmeasure;

        /// <summary>
        /// Holds the inverse of the millimetre setting reply, so it is true when the application
        /// reports a non-millimetre unit and false when no reply arrives.
        /// </summary>
        private bool _toInch;

        [ImportingConstructor]
        public PlanProcessOptimization()
        {
            // A value arrives only if a recipient registered for this notification invokes the
            // callback during Send; with no such recipient the field keeps its previous value and
            // the check below supplies the default separator.
            Messenger.Default.Send(new NotificationMessageAction<string>("GetPlanProcessFileDelimiter", value => this._delimiter = value));
            if (this._delimiter.IsNullOrEmpty())
            {
                this._delimiter = "§§";
            }

            // Without a reply the double fields stay at 0, which means no kerf between pieces and
            // no edge trim in Optimize.
            Messenger.Default.Send(new NotificationMessageAction<double>(
                                       "GetSawbladeWidth", value => this._sawBladeWidth = value));
            Messenger.Default.Send(new NotificationMessageAction<double>(
                                       "GetTrimMeasure", value => this._trimmeasure = value));
            Messenger.Default.Send(new NotificationMessageAction<bool>(
                                       "GetUnitIsMillimeter", value => this._toInch = !value));
        }

        /// <summary>
        /// Builds one plan per OptimizationInfoData and gathers all their parts. The shape depends
        /// on which rect lists are filled: cross-head rects give a KopfPlan with main plan and
        /// cross head; otherwise lengthwise-head rects give a KopfPlan with main plan and
        /// lengthwise head; otherwise a plain HauptPlan is built. After all plans exist,
        /// Positioning may recompute positions, and every cross-head rectangle has its axes swapped
        /// before the result is returned.
        /// </summary>
        public IPlaene Refresh(List<OptimizationInfoData> optimizationInfoDataList)
        {
            Model.PlanProcessModel.Plaene plans = new Model.PlanProcessModel.Plaene();

            this._parseParts = new ParseParts();

            // Global part map across all plans. Dictionary.Add throws on a duplicate key, so keys
            // must stay unique across entries; this holds because id is passed by reference into
            // GetBauteileFromOptimizeRects and keeps counting from one entry to the next.
            plans.Components = new Dictionary<int, IBauteil>();
            // Part numbering starts at 1 here, while Optimize and Fill number from 0. Example: two
            // entries with 3 and 2 parts give ids 1 to 3 and then 4 to 5.
            int id = 1;
            foreach (OptimizationInfoData optimizationInfoData in optimizationInfoDataList)
            {
                // Info is replaced on every pass, so the returned Plaene carries the file name of
                // the last entry; this header writes unit MM and a file version, unlike the one
                // built in Optimize.
                plans.Info = new MA000
                               {
                                   ChangedFrom = "I",
                                   Currency = "EUR",
                                   Unit = "MM",
                                   OptimizedFrom = "PC7000",
                                   FileName = optimizationInfoData.Filename,
                                   Description = string.Empty,
                                   FileVersion = "V2.00"
                               };

                // Three axis values with their enable flags, taken directly from the entry;
                // OpenOptimization fills these from MA100 records.
                plans.CrossSawAxisValues = new MA100(
                    optimizationInfoData.CrossSawAxis1,
                    optimizationInfoData.CrossSawAxis2,
                    optimizationInfoData.CrossSawAxis3,
                    optimizationInfoData.CrossSawAxis1Enable,
                    optimizationInfoData.CrossSawAxis2Enable,
                    optimizationInfoData.CrossSawAxis3Enable);

                // Asked again for each entry so every plate and position calculation of this plan
                // uses the current saw blade width, including the copies written into
                // Saegeblattbreite below.
                Messenger.Default.Send(new NotificationMessageAction<double>(
                                           "GetSawbladeWidth", value => this._sawBladeWidth = value));
                // Runs before any stripe is built: it numbers every non-zero-width rect of the
                // three lists in the order main plan, cross head, lengthwise head and writes that
                // number into rect.ID, which the builders below hand to each stripe's rectangles.
                IEnumerable<MA010> list = this.GetBauteileFromOptimizeRects(optimizationInfoData,  ref id, optimizationInfoData.Thickness);
                Plan tempPlan;
                // Cross head wins: an entry that has both cross-head and lengthwise-head rects is
                // built with the cross head only, and its lengthwise rects are still numbered as
                // parts but placed in no stripe.
                if (optimizationInfoData.QuerkopfRects.Any())
                {
                    // Board Width becomes plate Laenge and Height becomes Breite; trims,
                    // quantities and material come straight from the entry. The same block is
                    // repeated for the lengthwise head and for the plain plan.
                    tempPlan = new KopfPlan
                                   {
                                       Plattendaten = new MA200
                                                          {
                                                              Laenge = optimizationInfoData.BoardSize.Width,
                                                              Breite = optimizationInfoData.BoardSize.Height,
                                                              Dicke = optimizationInfoData.Thickness,
                                                              Bezeichnung1 = string.Empty,
                                                              Bezeichnung2 = string.Empty,
                                                              SollStueck = optimizationInfoData.TargetQuantity,
                                                              Reststueck = optimizationInfoData.RemainingQuantity,
                                                              Stapel = optimizationInfoData.Stack,
                                                              Saegeblattbreite = this._sawBladeWidth,
                                                              BesBreiteOben = optimizationInfoData.TrimCrosswiseUp,
                                                              BesBreiteUnten = optimizationInfoData.TrimCrosswiseDown,
                                                              BesLaengeLinks = optimizationInfoData.TrimAlongLeft,
                                                              BesLaengeRechts = optimizationInfoData.TrimAlongRight,
                                                              Materialart = optimizationInfoData.MaterialCode,
                                                              Materialgruppe = optimizationInfoData.MaterialGroup
                                                          },
                                       Bauteilliste = new List<IBauteil>(),
                                       Phasenparameter =
                                           optimizationInfoData.Fasenparameter != null
                                           && optimizationInfoData.Fasenparameter.ParamsValid
                                               ? new MA205(optimizationInfoData.Fasenparameter)
                                               : new MA205()
                                   };

                    // A separating cut is stored only when positive; cross-head plans record it as
                    // MA700, lengthwise-head plans below as MA600, matching the record codes
                    // OpenOptimization reads the cut from.
                    if (optimizationInfoData.SeparatingCut > 0)
                    {
                        tempPlan.Trennschnitt = new MA700(optimizationInfoData.SeparatingCut);
                    }

                    // The main plan and the head are each built from their own rect list, and both
                    // receive the KopfPlan's plate data as parent plate.
                    tempPlan.Hauptplan = new HauptPlan(
                        this.RefreshHauptPlan(optimizationInfoData.HauptplanRects, optimizationInfoData, tempPlan.Plattendaten));
                    tempPlan.Querkopf = new Querkopf(
                        this.RefreshQuerkopf(optimizationInfoData.QuerkopfRects, optimizationInfoData, tempPlan.Plattendaten));
                }
                else if (optimizationInfoData.LaengskopfRects.Any())
                {
                    tempPlan = new KopfPlan
                                   {
                                       Plattendaten = new MA200
                                                          {
                                                              Laenge = optimizationInfoData.BoardSize.Width,
                                                              Breite = optimizationInfoData.BoardSize.Height,
                                                              Dicke = optimizationInfoData.Thickness,
                                                              Bezeichnung1 = string.Empty,
                                                              Bezeichnung2 = string.Empty,
                                                              SollStueck = optimizationInfoData.TargetQuantity,
                                                              Reststueck = optimizationInfoData.RemainingQuantity,
                                                              Stapel = optimizationInfoData.Stack,
                                                              Saegeblattbreite = this._sawBladeWidth,
                                                              BesBreiteOben = optimizationInfoData.TrimCrosswiseUp,
                                                              BesBreiteUnten = optimizationInfoData.TrimCrosswiseDown,
                                                              BesLaengeLinks = optimizationInfoData.TrimAlongLeft,
                                                              BesLaengeRechts = optimizationInfoData.TrimAlongRight,
                                                              Materialart = optimizationInfoData.MaterialCode,
                                                              Materialgruppe = optimizationInfoData.MaterialGroup
                                                          },
                                       Bauteilliste = new List<IBauteil>(),
                                       Phasenparameter =
                                           optimizationInfoData.Fasenparameter != null
                                           && optimizationInfoData.Fasenparameter.ParamsValid
                                               ? new MA205(optimizationInfoData.Fasenparameter)
                                               : new MA205()
                                   };

                    if (optimizationInfoData.SeparatingCut > 0)
                    {
                        tempPlan.Trennschnitt = new MA600(optimizationInfoData.SeparatingCut);
                    }

                    tempPlan.Hauptplan = new HauptPlan(
                        this.RefreshHauptPlan(optimizationInfoData.HauptplanRects, optimizationInfoData, tempPlan.Plattendaten));
                    // The lengthwise head takes the KopfPlan plate, whose Breite is the board
                    // height, as the starting remaining length for its position calculation.
                    tempPlan.Laengskopf = new Laengskopf(
                        this.RefreshLaengskopf(optimizationInfoData.LaengskopfRects, optimizationInfoData, tempPlan.Plattendaten));
                }
                else
                {
                    // Plain plan: this plate data is only a local handed to RefreshHauptPlan for
                    // trims and material; the returned HauptPlan becomes the plan, and phase
                    // parameters and an empty part list are set on it afterwards.
                    MA200 tempPlattendaten = new MA200
                                                 {
                                                     Laenge = optimizationInfoData.BoardSize.Width,
                                                     Breite = optimizationInfoData.BoardSize.Height,
                                                     Dicke = optimizationInfoData.Thickness,
                                                     Bezeichnung1 = string.Empty,
                                                     Bezeichnung2 = string.Empty,
                                                     SollStueck = optimizationInfoData.TargetQuantity,
                                                     Reststueck = optimizationInfoData.RemainingQuantity,
                                                     Stapel = optimizationInfoData.Stack,
                                                     Saegeblattbreite = this._sawBladeWidth,
                                                     BesBreiteOben = optimizationInfoData.TrimCrosswiseUp,
                                                     BesBreiteUnten = optimizationInfoData.TrimCrosswiseDown,
                                                     BesLaengeLinks = optimizationInfoData.TrimAlongLeft,
                                                     BesLaengeRechts = optimizationInfoData.TrimAlongRight,
                                                     Materialart = optimizationInfoData.MaterialCode,
                                                     Materialgruppe = optimizationInfoData.MaterialGroup
                                                 };
                    tempPlan = new HauptPlan(
                        this.RefreshHauptPlan(optimizationInfoData.HauptplanRects, optimizationInfoData, tempPlattendaten));
                    // Phase parameters are copied from the entry only when present and flagged
                    // ParamsValid; otherwise a default MA205 is used, as in both KopfPlan
                    // branches.
                    tempPlan.Phasenparameter =
                        optimizationInfoData.Fasenparameter != null
                        && optimizationInfoData.Fasenparameter.ParamsValid
                            ? new MA205(optimizationInfoData.Fasenparameter)
                            : new MA205();
                    tempPlan.Bauteilliste = new List<IBauteil>();
                }
                // Each part is recorded in three places: the plan's part list, the plan's id map
                // and the global map. The plan map is created fresh here, so any map already on
                // tempPlan is replaced.
                tempPlan.Components = new Dictionary<int, IBauteil>();
                foreach (MA010 t in list)
                {
                    tempPlan.Bauteilliste.Add(t);
                    tempPlan.Components.Add(new KeyValuePair<int, IBauteil>(t.Id, t));
                    plans.Components.Add(new KeyValuePair<int, IBauteil>(t.Id, t));
                }

                plans.AddPlan(tempPlan);
            }

            // Only the first plan's type decides whether Positioning runs, and when it does it
            // walks every plan in the list.
            IPlaene returnPlans = plans;
            if (returnPlans.PlanList[0] is KopfPlan)
            {
                this.Positioning(ref returnPlans);
            }

            if (returnPlans.PlanList == null)
            {
                return returnPlans;
            }
            
            // Cross-head rectangles are stored with X/Y and Laenge/Breite exchanged, because the
            // cross head's plate was built with the board height as its Laenge. Example: X 100, Y
            // 20, Laenge 300, Breite 50 becomes X 20, Y 100, Laenge 50, Breite 300. The swap runs
            // after Positioning, so it also turns the positions Positioning just wrote.
            foreach (IPlan plan in returnPlans.PlanList)
            {
                if (plan.Querkopf != null)
                {
                    if (plan.Querkopf.StreifenList != null)
                    {
                        if (plan.Querkopf.StreifenList.Any())
                        {
                            foreach (IStreifen streifen in plan.Querkopf.StreifenList)
                            {
                                foreach (IRechteck bauteil in streifen.BauteilList)
                                {
                                    double tempx = bauteil.X;
                                    double tempy = bauteil.Y;
                                    double templaenge = bauteil.Laenge;
                                    double tempbreite = bauteil.Breite;
                                    bauteil.X = tempy; // switch axis xy
                                    bauteil.Y = tempx;
                                    bauteil.Laenge = tempbreite; //// switch axis length and width
                                    bauteil.Breite = templaenge;
                                }
                            }
                        }
                    }
                }
            }

            return returnPlans;
        }

        /// <summary>
        /// Makes one MA010 part per non-zero-width rect in the main-plan, cross-head and
        /// lengthwise-head lists, in that order, numbering them from the incoming id and writing
        /// each number back into rect.ID. Finished and format sizes equal the raw size. Example: id
        /// 5 on entry, a main list of stripe, part, part and a cross list of one part give parts 5,
        /// 6 and 7, and id is 8 on return.
        /// </summary>
        private IEnumerable<MA010> GetBauteileFromOptimizeRects(OptimizationInfoData oic, ref int id, double thickness)
        {
            List<MA010> elementlist = new List<MA010>();

            foreach (Rect rect in new RectInfoCollection(oic.HauptplanRects))
            {
                // Zero width marks a stripe entry, not a part: it gets no MA010 and does not
                // advance the id, so ids count parts only.
                if (rect.Width.Equals(0))
                {
                    continue;
                }
                // Example: a rect 600 wide, 300 high with Count 2 on an entry with
                // RemainingQuantity 3 gives Laenge 600, Breite 300 and Stueck 6. Edge codes and
                // material stay empty, and only the five Text fields are carried over.
                MA010 temp = new MA010
                                  {
                                      Breite = rect.Height,
                                      Laenge = rect.Width,
                                      Stueck = rect.Count * oic.RemainingQuantity,
                                      Maserung = false,
                                      Id = id,
                                      Bezeichnung = rect.Description,
                                      Dicke = thickness,
                                      Fertigbreite = rect.Height,
                                      Fertiglaenge = rect.Width,
                                      Formatbreite = rect.Height,
                                      Formatlaenge = rect.Width,
                                      FormatSollstück = 0,
                                      FormatReststueck = 0,
                                      KantencodeLinks = "",
                                      KantencodeOben = "",
                                      KantencodeRechts = "",
                                      KantencodeUnten = "",
                                      Materialart = "",
                                      Text1 = rect.Text1,
                                      Text2 = rect.Text2,
                                      Text3 = rect.Text3,
                                      Text4 = rect.Text4,
                                      Text5 = rect.Text5
                                  };
                // Text11 "Auto" is the marker OpenOptimization looks for on MA010 parts to set
                // AutoLength again when a saved file is read back.
                if (rect.AutoLength)
                {
                    temp.Text11 = "Auto";
                }

                // rect.ID must equal the part's Id, since the stripe builders hand rect.ID to
                // AddOptimizationRect for every rectangle they place.
                rect.ID = id;
                elementlist.Add(temp);
                id++;
            }

            // Cross-head parts continue the same numbering, so their ids follow the main-plan
            // parts of this entry.
            foreach (Rect rect in new RectInfoCollection(oic.QuerkopfRects))
            {
                if (rect.Width.Equals(0))
                {
                    continue;
                }

                MA010 temp = new MA010
                                  {
                                      Breite = rect.Height,
                                      Laenge = rect.Width,
                                      Stueck = rect.Count * oic.RemainingQuantity,
                                      Maserung = false,
                                      Id = id,
                                      Bezeichnung = rect.Description,
                                      Dicke = thickness,
                                      Fertigbreite = rect.Height,
                                      Fertiglaenge = rect.Width,
                                      Formatbreite = rect.Height,
                                      Formatlaenge = rect.Width,
                                      FormatSollstück = 0,
                                      FormatReststueck = 0,
                                      KantencodeLinks = "",
                                      KantencodeOben = "",
                                      KantencodeRechts = "",
                                      KantencodeUnten = "",
                                      Materialart = "",
                                      Text1 = rect.Text1,
                                      Text2 = rect.Text2,
                                      Text3 = rect.Text3,
                                      Text4 = rect.Text4,
                                      Text5 = rect.Text5
                                  };
                if (rect.AutoLength)
                {
                    temp.Text11 = "Auto";
                }

                rect.ID = id;
                elementlist.Add(temp);
                id++;
            }

            // Lengthwise-head parts come last; id is left one past the highest number used, ready
            // for the next entry.
            foreach (Rect rect in new RectInfoCollection(oic.LaengskopfRects))
            {
                if (rect.Width.Equals(0))
                {
                    continue;
                }

                MA010 temp = new MA010
                                  {
                                      Breite = rect.Height,
                                      Laenge = rect.Width,
                                      Stueck = rect.Count * oic.RemainingQuantity,
                                      Maserung = false,
                                      Id = id,
                                      Bezeichnung = rect.Description,
                                      Dicke = thickness,
                                      Fertigbreite = rect.Height,
                                      Fertiglaenge = rect.Width,
                                      Formatbreite = rect.Height,
                                      Formatlaenge = rect.Width,
                                      FormatSollstück = 0,
                                      FormatReststueck = 0,
                                      KantencodeLinks = "",
                                      KantencodeOben = "",
                                      KantencodeRechts = "",
                                      KantencodeUnten = "",
                                      Materialart = "",
                                      Text1 = rect.Text1,
                                      Text2 = rect.Text2,
                                      Text3 = rect.Text3,
                                      Text4 = rect.Text4,
                                      Text5 = rect.Text5
                                  };
                if (rect.AutoLength)
                {
                    temp.Text11 = "Auto";
                }

                rect.ID = id;
                elementlist.Add(temp);
                id++;
            }

            return elementlist;
        }

        /// <summary>
        /// Builds the cross head. Its plate Laenge is the board height, and its Breite is the
        /// separating cut when positive, otherwise the stripe widths summed by
        /// GetBoardSizeCrossHead; all trims are 0. Rects are grouped into stripes in list order,
        /// then positions are computed stripe by stripe with lengthremaining rising from 0, where
        /// the main plan counts down from the plate width.
        /// </summary>
        private Querkopf RefreshQuerkopf(RectInfoCollection ric, OptimizationInfoData optimizationInfoData, IPlatte plattendaten)
        {
            Querkopf returnPlan = new Querkopf
                                      {
                                          Plattendaten = new MA200
                                                             {
                                                                 Laenge = optimizationInfoData.BoardSize.Height,
                                                                 Breite = optimizationInfoData.SeparatingCut > 0
                                                                              ? optimizationInfoData.SeparatingCut // Trennschnitt
                                                                              : this.GetBoardSizeCrossHead(ric),
                                                                 Dicke = optimizationInfoData.Thickness,
                                                                 Bezeichnung1 = string.Empty,
                                                                 Bezeichnung2 = string.Empty,
                                                                 SollStueck = optimizationInfoData.TargetQuantity,
                                                                 Reststueck = optimizationInfoData.RemainingQuantity,
                                                                 Stapel = optimizationInfoData.Stack,
                                                                 Saegeblattbreite = this._sawBladeWidth,
                                                                 BesBreiteOben = 0,
                                                                 BesBreiteUnten = 0,
                                                                 BesLaengeLinks = 0,
                                                                 BesLaengeRechts = 0
                                                             }
                                      };
            // Scratch stripe data: each stripe marker overwrites it and a new MA400 is constructed
            // from it, so every stripe gets its own MA400 instance.
            MA400 tempStreifendaten = new MA400();
            QuerkopfStreifen streifen = new QuerkopfStreifen();
            // Stripe grouping: a zero-width rect closes the current stripe and opens a new one
            // with its height as stripe width; every other rect is added Count times to the
            // current stripe. Rects with both dimensions zero are ignored, while a zero-height
            // rect of non-zero width still counts as a piece.
            for (int i = 0; i < ric.Count; i++)
            {
                Rect rect = ric[i];
                if (rect.Height.Equals(0))
                {
                    if (rect.Width.Equals(0))
                    {
                        continue;
                    }
                }

                // For a stripe marker with Count above 1, each repetition closes the stripe and
                // opens another of the same width, so Count 2 leaves an empty stripe followed by
                // the one that receives the next pieces.
                for (int j = 0; j < rect.Count; j++)
                {
                    if (rect.Width.Equals(0)) // if stripe
                    {
                        // A stripe with no data yet or zero width is not pushed; it keeps its
                        // pieces and simply receives the marker's width, so pieces listed before
                        // the first marker end up in the first stripe.
                        if (streifen.Streifendaten != null)
                        {
                            if (!streifen.Streifendaten.Streifenbreite.Equals(0))
                            {
                                returnPlan.AddStreifen(streifen); // old stripe, write to plan
                                streifen = new QuerkopfStreifen(); // new stripe
                            }
                        }

                        tempStreifendaten.Streifenbreite = rect.Height; // first rect in stripe, set stripe width
                        tempStreifendaten.Freischnittbreite = 0; // no cutout in stripe
                        streifen.Streifendaten = new MA400(tempStreifendaten); // stripe with width and no cutout
                    }
                    else
                    {
                        // IdList counts how often position i of the rect list appears in this
                        // stripe, keyed by list index rather than by rect.ID. Example: the rect at
                        // index 4 with Count 3 ends with IdList[4] = 3 after three
                        // AddOptimizationRect calls. Remove followed by Add with the raised value
                        // replaces the stored count.
                        if (streifen.IdList.ContainsKey(i)) // if rectangle already exsis
                        {
                            var temp = streifen.IdList[i];
                            streifen.IdList.Remove(i);
                            streifen.IdList.Add(i, temp + 1);
                        }
                        else
                        {
                            streifen.IdList.Add(i, 1);
                        }

                        // Each piece is added singly, with the entry's RemainingQuantity handed
                        // through as the last argument.
                        streifen.AddOptimizationRect(rect.Width, rect.Height, rect.ID, rect.Description, rect.Guid, optimizationInfoData.RemainingQuantity);
                    }
                }
            }

            // The part map is filled only from an existing part list; this method does not assign
            // Bauteilliste itself, so the guard covers a head created without one.
            returnPlan.Components = new Dictionary<int, IBauteil>();
            if (returnPlan.Bauteilliste != null && returnPlan.Bauteilliste.Any())
            {
                foreach (var bauteil in returnPlan.Bauteilliste)
                {
                    returnPlan.Components.Add(bauteil.Id, bauteil);
                }
            }

            // The last open stripe is pushed after the loop even when it is empty, so a list
            // without stripe markers still yields one stripe holding all pieces.
            returnPlan.AddStreifen(streifen);
            // The six running values are threaded by reference through CalculatePosition, so each
            // rectangle starts where the previous one left them; the previous rectangle, the whole
            // list and the index give CalculatePosition its neighbour context.
            double posx = 0, posy = 0, lengthdone = 0, lengthremaining = 0, breitedone = 0, breiteremaining = 0;
            foreach (var stripeIn in returnPlan.StreifenList)
            {
                for (int i = 0; i < stripeIn.BauteilList.Count; i++)
                {
                    Rechteck currentRect = stripeIn.BauteilList[i] as Rechteck;
                    if (currentRect != null)
                    {
                        currentRect.CalculatePosition(
                            ref posx,
                            ref posy,
                            ref lengthdone,
                            ref lengthremaining,
                            ref breitedone,
                            ref breiteremaining,
                            i > 0 ? stripeIn.BauteilList[i - 1] : null,
                            stripeIn.BauteilList,
                            i,
                            this._sawBladeWidth);
                    }
                }

                // After each stripe the head's running length grows by stripe width, cutout and
                // kerf, and lengthdone resets. Example: stripes 200 and 150 with kerf 4 give 0 for
                // the first stripe, 204 for the second and 358 after it.
                lengthremaining += (stripeIn.Streifendaten.Streifenbreite + stripeIn.Streifendaten.Freischnittbreite);
                lengthremaining += this._sawBladeWidth;
                lengthdone = 0;
            }

            return returnPlan;
        }
        /// <summary>
        /// Builds the lengthwise head like the cross head, with two differences: the plate Breite
        /// is the separating cut as given, even when it is 0, and positions start at the top of the
        /// board (posy at board height) with lengthremaining taken from the parent plate's Breite
        /// and shrinking per stripe.
        /// </summary>
        private Laengskopf RefreshLaengskopf(RectInfoCollection ric, OptimizationInfoData optimizationInfoData, IPlatte plattendaten)
        {
            Laengskopf returnPlan = new Laengskopf
                                      {
                                          Plattendaten = new MA200
                                                             {
                                                                 Laenge = optimizationInfoData.BoardSize.Height,
                                                                 Breite = optimizationInfoData.SeparatingCut,
                                                                 Dicke = optimizationInfoData.Thickness,
                                                                 Bezeichnung1 = string.Empty,
                                                                 Bezeichnung2 = string.Empty,
                                                                 SollStueck = optimizationInfoData.TargetQuantity,
                                                                 Reststueck = optimizationInfoData.RemainingQuantity,
                                                                 Stapel = optimizationInfoData.Stack,
                                                                 Saegeblattbreite = this._sawBladeWidth,
                                                                 BesBreiteOben = 0,
                                                                 BesBreiteUnten = 0,
                                                                 BesLaengeLinks = 0,
                                                                 BesLaengeRechts = 0
                                                             }
                                      };
            // Scratch MA605 reused for every stripe marker; each stripe receives a newly
            // constructed MA605 built from it.
            var tempStreifendaten = new MA605();
            LaengskopfStreifen streifen = new LaengskopfStreifen();
            for (var i = 0; i < ric.Count; i++)
            {
                var rect = ric[i];
                if (rect.Height.Equals(0))
                {
                    if (rect.Width.Equals(0))
                    {
                        continue;
                    }
                }

                // Count expands markers and pieces alike, so a marker with Count above 1 leaves
                // empty stripes exactly as in the cross-head builder.
                for (int j = 0; j < rect.Count; j++)
                {
                    if (rect.Width.Equals(0)) // if stripe
                    {
                        if (streifen.Streifendaten != null)
                        {
                            if (!streifen.Streifendaten.Streifenbreite.Equals(0))
                            {
                                returnPlan.AddStreifen(streifen); // alter stripe, write to plan
                                streifen = new LaengskopfStreifen(); // new streifen
                            }
                        }

                        tempStreifendaten.Streifenbreite = rect.Height; // first rect in stripe, set stripe width
                        tempStreifendaten.Freischnittbreite = 0; // no cutout in stripe
                        streifen.Streifendaten = new MA605(tempStreifendaten); // stripe with width and no cutout
                    }
                    else
                    {
                        // Counts pieces per list index i in this stripe, as in the cross-head
                        // builder.
                        if (streifen.IdList.ContainsKey(i)) // if rectangle already exsist
                        {
                            var temp = streifen.IdList[i];
                            streifen.IdList.Remove(i);
                            streifen.IdList.Add(i, temp + 1);
                        }
                        else
                        {
                            streifen.IdList.Add(i, 1);
                        }

                        streifen.AddOptimizationRect(rect.Width, rect.Height, rect.ID, rect.Description, rect.Guid, optimizationInfoData.RemainingQuantity);
                    }
                }
            }

            returnPlan.Components = new Dictionary<int, IBauteil>();
            if (returnPlan.Bauteilliste != null && returnPlan.Bauteilliste.Any())
            {
                foreach (var bauteil in returnPlan.Bauteilliste)
                {
                    returnPlan.Components.Add(bauteil.Id, bauteil);
                }
            }

            // The final open stripe is added unconditionally, so the positioning loop below always
            // sees at least one stripe.
            returnPlan.AddStreifen(streifen);

            // Positionen generieren
            double posx = 0, posy = optimizationInfoData.BoardSize.Height, lengthdone = 0, lengthremaining = plattendaten.Breite, breitedone = 0, breiteremaining = 0;
            // Starting state: posx 0, posy at the board height and lengthremaining equal to the
            // parent plate's Breite, which for a KopfPlan is also the board height.
            foreach (var stripeIn in returnPlan.StreifenList)
            {
                for (int i = 0; i < stripeIn.BauteilList.Count; i++)
                {
                    Rechteck currentRect = stripeIn.BauteilList[i] as Rechteck;
                    if (currentRect != null)
                    {
                        currentRect.CalculatePosition(
                            ref posx,
                            ref posy,
                            ref lengthdone,
                            ref lengthremaining,
                            ref breitedone,
                            ref breiteremaining,
                            i > 0 ? stripeIn.BauteilList[i - 1] : null,
                            stripeIn.BauteilList,
                            i,
                            this._sawBladeWidth);
                    }
                }

                // Each finished stripe consumes its width, cutout and kerf. Example: parent Breite
                // 2070, stripe 600, cutout 0 and kerf 4 leave 1466 for the next stripe.
                lengthremaining -= (stripeIn.Streifendaten.Streifenbreite + stripeIn.Streifendaten.Freischnittbreite);
                lengthremaining -= this._sawBladeWidth;
                lengthdone = 0;
            }

            return returnPlan;
        }

        /// <summary>
        /// Builds a main plan from one rect list. Plate size and quantities come from the entry,
        /// while trims and material come from the plattendaten argument, so the caller decides
        /// which trims apply. Stripes are formed as in the head builders, and positions run
        /// top-down from the board height with the remaining length shrinking per stripe.
        /// </summary>
        private HauptPlan RefreshHauptPlan(RectInfoCollection ric, OptimizationInfoData optimizationInfoData, IPlatte plattendaten)
        {
            var returnPlan = new HauptPlan
                                 {
                                     Plattendaten = new MA200
                                                        {
                                                            Laenge = optimizationInfoData.BoardSize.Width,
                                                            Breite = optimizationInfoData.BoardSize.Height,
                                                            Dicke = optimizationInfoData.Thickness,
                                                            Bezeichnung1 = string.Empty,
                                                            Bezeichnung2 = string.Empty,
                                                            SollStueck = optimizationInfoData.TargetQuantity,
                                                            Reststueck = optimizationInfoData.RemainingQuantity,
                                                            Stapel = optimizationInfoData.Stack,
                                                            Saegeblattbreite = this._sawBladeWidth,
                                                            BesBreiteOben = plattendaten.BesBreiteOben,
                                                            BesBreiteUnten = plattendaten.BesBreiteUnten,
                                                            BesLaengeLinks = plattendaten.BesLaengeLinks,
                                                            BesLaengeRechts = plattendaten.BesLaengeRechts,
                                                            Materialgruppe = plattendaten.Materialgruppe,
                                                            Materialart = plattendaten.Materialart
                                                        }
                                 };

            var tempStreifendaten = new MA300();
            var streifen = new HauptplanStreifen();
            for (var i = 0; i < ric.Count; i++)
            {
                var rect = ric[i];
                if (rect.Height.Equals(0))
                {
                    if (rect.Width.Equals(0))
                    {
                        continue;
                    }
                }

                // Each rect's Count repeats the whole step, so a piece with Count 3 enters the
                // current stripe three times.
                for (int j = 0; j < rect.Count; j++)
                {
                    if (rect.Width.Equals(0)) // if stripe
                    {
                        if (streifen.Streifendaten != null)
                        {
                            if (!streifen.Streifendaten.Streifenbreite.Equals(0))
                            {
                                returnPlan.AddStreifen(streifen); // old stripe, write to plan
                                streifen = new HauptplanStreifen(); // new stripe
                            }
                        }

                        tempStreifendaten.Streifenbreite = rect.Height; // first rect in stripe, set stripe width
                        tempStreifendaten.Freischnittbreite = 0; // no cutout in stripe
                        streifen.Streifendaten = new MA300(tempStreifendaten); // stripe with width and no cutout
                    }
                    else
                    {
                        if (streifen.IdList.ContainsKey(i)) // if rectangle already exsists
                        {
                            var temp = streifen.IdList[i];
                            streifen.IdList.Remove(i);
                            streifen.IdList.Add(i, temp + 1);
                        }
                        else
                        {
                            streifen.IdList.Add(i, 1);
                        }

                        streifen.AddOptimizationRect(rect.Width, rect.Height, rect.ID, rect.Description, rect.Guid, optimizationInfoData.RemainingQuantity);
                    }
                }
            }
            // Component ids come from Bauteilliste; a duplicate Id there would make Dictionary.Add
            // throw.
            returnPlan.Components = new Dictionary<int, IBauteil>();
            foreach (var bauteil in returnPlan.Bauteilliste)
            {
                returnPlan.Components.Add(bauteil.Id, bauteil);
            }

            // The final stripe is always added, so an empty rect list still yields a single
            // stripe.
            returnPlan.AddStreifen(streifen);

            // Positionen generieren
            double posx = 0, posy = optimizationInfoData.BoardSize.Height, lengthdone = 0, lengthremaining = plattendaten.Breite, breitedone = 0, breiteremaining = 0;
            // posy starts at the board height and lengthremaining at the plate Breite passed in;
            // for a plain plan both equal the board height, and each stripe then subtracts its
            // width, cutout and kerf.
            foreach (var stripeIn in returnPlan.StreifenList)
            {
                for (int i = 0; i < stripeIn.BauteilList.Count; i++)
                {
                    Rechteck currentRect = stripeIn.BauteilList[i] as Rechteck;
                    if (currentRect != null)
                    {
                        currentRect.CalculatePosition(
                            ref posx,
                            ref posy,
                            ref lengthdone,
                            ref lengthremaining,
                            ref breitedone,
                            ref breiteremaining,
                            i > 0 ? stripeIn.BauteilList[i - 1] : null,
                            stripeIn.BauteilList,
                            i,
                            this._sawBladeWidth);
                    }
                }

                lengthremaining -= (stripeIn.Streifendaten.Streifenbreite + stripeIn.Streifendaten.Freischnittbreite);
                lengthremaining -= this._sawBladeWidth;
                lengthdone = 0;
            }


            return returnPlan;
        }

        /// <summary>
        /// Computes the cross head's width from its stripe markers when no separating cut is set:
        /// each zero-width rect adds its height plus one kerf, and one kerf is removed at the end
        /// because no cut follows the last stripe. Example: markers 300 and 200 with kerf 4 give
        /// 304 + 204 − 4 = 504. Count is not applied, and a list without markers yields minus one
        /// kerf.
        /// </summary>
        private double GetBoardSizeCrossHead(RectInfoCollection ric)
        {
            var returnValue = 0.0;
            foreach (var rect in ric)
            {
                if (rect.Width.Equals(0))
                {
                    returnValue += rect.Height + this._sawBladeWidth; // +sawbladeWidth
                }
            }

            returnValue -= this._sawBladeWidth;
            return returnValue;
        }

        /// <summary>
        /// Fills one stripe of the main plan with repeated copies of the rects in ric until they
        /// span the usable plate length, and returns how many extra passes were needed. A temporary
        /// plan is built from oid, parts are numbered by list index, then stripes are rebuilt, and
        /// at index stripenumber all of ric is appended again and again. Only the count is
        /// returned; besides it, rect1.ID is rewritten on each ric item.
        /// </summary>
        public int Fill(OptimizationInfoData oid, RectInfoCollection ric, int stripenumber)
        {
            // Counts passes of the fill loop; the method returns one less, that is, the number of
            // passes beyond the first.
            int repeat = 0;

            var returnPlan = new HauptPlan
                                 {
                                     Plattendaten = new MA200
                                                        {
                                                            Laenge = oid.BoardSize.Width,
                                                            Breite = oid.BoardSize.Height,
                                                            Dicke = oid.Thickness,
                                                            Bezeichnung1 = string.Empty,
                                                            Bezeichnung2 = string.Empty,
                                                            SollStueck = oid.TargetQuantity,
                                                            Reststueck = oid.RemainingQuantity,
                                                            Stapel = oid.Stack,
                                                            Saegeblattbreite = this._sawBladeWidth,
                                                            BesBreiteOben = oid.TrimCrosswiseUp,
                                                            BesBreiteUnten = oid.TrimCrosswiseDown,
                                                            BesLaengeLinks = oid.TrimAlongLeft,
                                                            BesLaengeRechts = oid.TrimAlongRight
                                                        },
                                     Bauteilliste = new List<IBauteil>()
                                 };
            // Maps id to temporary part so a fill pass can raise the piece count of the part each
            // copy belongs to.
            IDictionary<int, IBauteil> bauteilDict = new Dictionary<int, IBauteil>();
            // The counter advances for stripe markers too, so every part id equals the rect's
            // index in HauptplanRects. Example: stripe, part, part gives ids 1 and 2.
            int bauteilCounter = 0;
            foreach (Rect rect in oid.HauptplanRects)
            {
                if (rect.Width.Equals(0))
                {
                    bauteilCounter++;
                    continue;
                }

                // Stueck starts at the rect's own Count; each copy the fill loop adds raises it by
                // one.
                var temp = new MA010()
                               {
                                   Breite = rect.Height,
                                   Laenge = rect.Width,
                                   Stueck = rect.Count * 1,
                                   Maserung = false,
                                   Id = bauteilCounter,
                                   Bezeichnung = rect.Description,
                                   Dicke = oid.Thickness,
                                   Fertigbreite = rect.Height,
                                   Fertiglaenge = rect.Width,
                                   Formatbreite = rect.Height,
                                   Formatlaenge = rect.Width,
                                   FormatSollstück = 0,
                                   FormatReststueck = 0,
                                   KantencodeLinks = "",
                                   KantencodeOben = "",
                                   KantencodeRechts = "",
                                   KantencodeUnten = "",
                                   Materialart = "",
                                   Text1 = rect.Text1
                               };
                returnPlan.Bauteilliste.Add(temp);
                rect.ID = bauteilCounter;
                bauteilDict.Add(bauteilCounter, temp);
                bauteilCounter++;
            }

            var tempStreifendaten = new MA300();
            HauptplanStreifen streifen = new HauptplanStreifen();
            double totalLength = 0;
            // Second pass rebuilds the stripes; each list entry is visited once, and stripe
            // markers are not repeated by their Count here.
            for (var i = 0; i < oid.HauptplanRects.Count; i++)
            {
                var rect = oid.HauptplanRects[i];
                if (rect.Height.Equals(0))
                {
                    if (rect.Width.Equals(0))
                    {
                        continue;
                    }
                }

                if (rect.Width.Equals(0)) // if stripe
                {

                    if (streifen.Streifendaten != null)
                    {
                        if (!streifen.Streifendaten.Streifenbreite.Equals(0))
                        {
                            returnPlan.AddStreifen(streifen); // old stripe, write to plan
                            streifen = new HauptplanStreifen(); // new stripe
                        }
                    }

                    tempStreifendaten.Streifenbreite = rect.Height; // first rect in stripe, set stripe width
                    tempStreifendaten.Freischnittbreite = 0; // no cutout in stripe
                    streifen.Streifendaten = new MA300(tempStreifendaten); // stripe with width and no cutout
                }
                else
                {
                    // The fill applies only when stripenumber indexes a part rect, since this
                    // check sits in the non-marker branch. Precondition: the id each ric item
                    // receives, stripenumber plus its position in ric, must name an existing part,
                    // or the bauteilDict indexer throws KeyNotFoundException.
                    if (i == stripenumber)
                    {
                        // Runs at least once. Each pass appends every ric item to the current
                        // stripe and then sums Laenge plus one kerf over MA311 and MA321 entries.
                        // Example, if each pass adds one 500-long MA311 with kerf 4 and usable
                        // length 2800 − 10 = 2790: totals 504, 1008 … 2520 continue and 3024 stops
                        // after 6 passes, so 5 is returned.
                        do
                        {
                            // temp starts at the stripe position and rises by one per ric item,
                            // giving each item the id of the HauptplanRects entry it lines up
                            // with.
                            int temp =i;
                            foreach (Rect rect1 in ric)
                            {
                                // With several items each is added Count times; a single item is
                                // added once per pass regardless of its Count.
                                if (ric.Count > 1)
                                {
                                    for (int k = 0; k < rect1.Count; k++)
                                    {
                                        rect1.ID = temp;
                                        if (streifen.IdList.ContainsKey(temp)) // if rectangle already exsist
                                        {
                                            var pieceCount = streifen.IdList[i];
                                            streifen.IdList.Remove(i);
                                            streifen.IdList.Add(i, pieceCount + 1);
                                        }
                                        else
                                        {
                                            streifen.IdList.Add(temp, 1);
                                        }

                                        streifen.AddOptimizationRect(rect1.Width, rect1.Height, rect1.ID, rect1.Description, rect1.Guid, 1);
                                        // Each placed copy raises the matching temporary part's
                                        // piece count.
                                        bauteilDict[rect1.ID].Stueck++;
                                    }
                                }
                                else
                                {
                                    rect1.ID = temp;
                                    if (streifen.IdList.ContainsKey(temp)) // if rectangle already exsist
                                    {
                                        var pieceCount = streifen.IdList[i];
                                        streifen.IdList.Remove(i);
                                        streifen.IdList.Add(i, pieceCount + 1);
                                    }
                                    else
                                    {
                                        streifen.IdList.Add(temp, 1);
                                    }

                                    streifen.AddOptimizationRect (rect1.Width, rect1.Height, rect1.ID, rect1.Description, rect1.Guid, 1);
                                    bauteilDict[rect1.ID].Stueck ++;
                                }

                                temp++;
                            }
                            repeat ++;
                            totalLength = streifen.BauteilList.Where(b => b is MA311 || b is MA321).Sum(b => b.Laenge + _sawBladeWidth); 

                        }
                        while (totalLength < returnPlan.Plattendaten.Laenge - returnPlan.Plattendaten.BesLaengeLinks);
                        // Together with the for loop's own increment this moves i by ric.Count, so
                        // the entries from stripenumber to stripenumber + ric.Count − 1 count as
                        // handled by the fill and are not added again.
                        i += ric.Count;
                        i--;
                    }
                    else
                    {
                        // Other part rects are added Count times with quantity 1.
                        for (int j = 0; j < rect.Count; j++)
                        {
                            if (streifen.IdList.ContainsKey(i)) // if rectangle already exsist
                            {
                                var temp = streifen.IdList[i];
                                streifen.IdList.Remove(i);
                                streifen.IdList.Add(i, temp + 1);
                            }
                            else
                            {
                                streifen.IdList.Add(i, 1);
                            }

                            streifen.AddOptimizationRect(rect.Width, rect.Height, rect.ID, rect.Description, rect.Guid, 1);
                        }
                    }
                }
            }

            // Returns passes minus one; the temporary plan is discarded. Example: a fill that
            // needs a single pass returns 0.
            repeat--;
            return repeat;
        }

        /// <summary>
        /// Builds one main plan per entry from a stripe-by-stripe placement: stripe markers become
        /// full-width OptimizationStripe objects, the remaining rects are ordered by SortReverse
        /// and inserted one by one, and each stripe's rects become MA311, MA321 or MA331 entries by
        /// type. Each inserted rect becomes a part with Stueck 1 and an id from 0 upwards, and
        /// positions are then computed top-down as in RefreshHauptPlan.
        /// </summary>
        public IPlaene Optimize(List<OptimizationInfoData> optimizationInfoDataList)
        {
            var plans = new Model.PlanProcessModel.Plaene();
            foreach (OptimizationInfoData oid in optimizationInfoDataList)
            {
                // The trim measure from the settings goes to all four edges; the entry's own trim
                // fields are not used here.
                var returnPlan = new HauptPlan
                                     {
                                         Plattendaten = new MA200
                                                            {
                                                                Laenge = oid.BoardSize.Width,
                                                                Breite = oid.BoardSize.Height,
                                                                Dicke = oid.Thickness,
                                                                Bezeichnung1 = string.Empty,
                                                                Bezeichnung2 = string.Empty,
                                                                SollStueck = oid.TargetQuantity,
                                                                Reststueck = oid.RemainingQuantity,
                                                                Stapel = oid.Stack,
                                                                Saegeblattbreite = this._sawBladeWidth,
                                                                BesBreiteOben = this._trimmeasure,
                                                                BesBreiteUnten = this._trimmeasure,
                                                                BesLaengeLinks = this._trimmeasure,
                                                                BesLaengeRechts = this._trimmeasure
                                                            },
                                         Bauteilliste = new List<IBauteil>()
                                     };
                // Header without FileVersion and with unit "mm"; replaced per entry, so the last
                // entry's file name remains.
                plans.Info = new MA000
                                 {
                                     ChangedFrom = "I",
                                     Currency = "EUR",
                                     Unit = "mm",
                                     OptimizedFrom = "PC7000",
                                     FileName = oid.Filename,
                                     Description = string.Empty
                                 };

                // ric is taken from the entry's HauptplanRects, and the marker removal and sort
                // below work on that collection.
                RectInfoCollection ric = oid.HauptplanRects;

                // Stripe container sized by the board; each marker below adds a stripe of full
                // board width with the marker's height.
                OptimizationStripeList stripeList = new OptimizationStripeList(oid.BoardSize);

                returnPlan.Bauteilliste = new List<IBauteil>();

                int ricCount = ric.Count();
                // Removing while indexing: after each removal both i and ricCount step back, so
                // the item that slid into slot i is checked next. Example: stripe 600, part,
                // stripe 400: i 0 removes the first marker, i 0 again keeps the part, i 1 removes
                // the second marker, leaving one part and two stripes.
                for (int i = 0; i < ricCount; i++)
                {
                    var item = ric[i];
                    if (item.Width == 0)
                    {
                        stripeList.Stripes.Add(new OptimizationStripe(oid.BoardSize.Width, item.Height, this._sawBladeWidth));
                        ric.Remove(item);
                        ricCount--;
                        i--;
                    }
                }

                // Ids follow the order produced by SortReverse, and Insert sees the rects in that
                // order, so the placement depends on this step.
                ric.SortReverse();
                int id = 0;

                foreach (Rect rect in ric)
                {
                    rect.ID = id;
                    // The ID is set before Insert so it travels with the rect into whichever
                    // stripe takes it; Insert receives the kerf for its spacing.
                    stripeList.Insert(rect, this._sawBladeWidth);

                    MA010 temp = new MA010()
                                     {
                                         Bezeichnung = rect.Description,
                                         Breite = rect.Height,
                                         Laenge = rect.Width,
                                         Dicke = oid.Thickness,
                                         Fertigbreite = rect.Height,
                                         Fertiglaenge = rect.Width,
                                         Formatlaenge = rect.Width,
                                         Formatbreite = rect.Height,
                                         FormatReststueck = 0,
                                         FormatSollstück = 0,
                                         Stueck = 1,
                                         Id = id,
                                         Maserung = false,
                                         Text1 = rect.Text1
                                     };
                    returnPlan.Bauteilliste.Add(temp);
                    id++;
                }

                // Each OptimizationStripe becomes a HauptplanStreifen with its height as stripe
                // width and no cutout.
                foreach (OptimizationStripe stripe in stripeList.Stripes)
                {
                    var streifen = new HauptplanStreifen(new MA300(stripe.Height, 0), new List<Guid>(), new List<IRechteck>(), new Dict());

                    foreach (Rect rect in stripe.Rects)
                    {
                        Rechteck target = null;
                        // Rect type decides the stripe entry kind: Bauteil gives MA311, Querkopf
                        // MA321 and Laengskopf MA331, each sized from the rect with a fresh
                        // IdList.
                        if (rect.Type == Rect.RectType.Bauteil)
                        {
                            target = new MA311()
                                         {
                                             Abgearbeitet = false,
                                             Bezeichnung = rect.Description,
                                             Breite = rect.Height,
                                             Laenge = rect.Width,
                                             IdList = new Dict(),
                                             rect = new Rectangle { Breite = rect.Height, Laenge = rect.Width }
                                         };
                        }
                        else if (rect.Type == Rect.RectType.Querkopf)
                        {
                            target = new MA321()
                                         {
                                             Abgearbeitet = false,
                                             Bezeichnung = rect.Description,
                                             Breite = rect.Height,
                                             Laenge = rect.Width,
                                             IdList = new Dict(),
                                             rect = new Rectangle { Breite = rect.Height, Laenge = rect.Width }
                                         };
                        }
                        else if (rect.Type == Rect.RectType.Laengskopf)
                        {
                            target = new MA331()
                                         {
                                             Abgearbeitet = false,
                                             Bezeichnung = rect.Description,
                                             Breite = rect.Height,
                                             Laenge = rect.Width,
                                             IdList = new Dict(),
                                             rect = new Rectangle { Breite = rect.Height, Laenge = rect.Width }
                                         };
                        }

                        // target was just created with an empty IdList, so this records the rect's
                        // ID with a count of 1; each stripe entry holds one rect and its Guid.
                        if (target.IdList.ContainsKey(rect.ID)) // if rectangle already exsist
                        {
                            var temp = target.IdList[rect.ID];
                            target.IdList.Remove(rect.ID);
                            target.IdList.Add(rect.ID, temp + 1);
                        }
                        else
                        {
                            target.IdList.Add(rect.ID, 1);
                        }

                        target.guid.Add(rect.Guid);

                        streifen.BauteilList.Add(target);
                    }

                    returnPlan.AddStreifen(streifen);
                }

                // Positionen generieren
                double posx = 0, posy = oid.BoardSize.Height, lengthdone = 0, lengthremaining = returnPlan.Plattendaten.Breite, breitedone = 0, breiteremaining = 0;
                // Same top-down positioning as RefreshHauptPlan, starting at the board height with
                // the plate Breite as remaining length.
                foreach (var stripeIn in returnPlan.StreifenList)
                {
                    for (int i = 0; i < stripeIn.BauteilList.Count; i++)
                    {
                        Rechteck currentRect = stripeIn.BauteilList[i] as Rechteck;
                        if (currentRect != null)
                        {
                            currentRect.CalculatePosition(
                                ref posx,
                                ref posy,
                                ref lengthdone,
                                ref lengthremaining,
                                ref breitedone,
                                ref breiteremaining,
                                i > 0 ? stripeIn.BauteilList[i - 1] : null,
                                stripeIn.BauteilList,
                                i,
                                this._sawBladeWidth);
                        }
                    }

                    // Example: Breite 2070, stripe 700, no cutout and kerf 4 leave 1366 for the
                    // next stripe.
                    lengthremaining -= (stripeIn.Streifendaten.Streifenbreite + stripeIn.Streifendaten.Freischnittbreite);
                    lengthremaining -= this._sawBladeWidth;
                    lengthdone = 0;

                }
                plans.AddPlan(returnPlan);
            }

            return plans;
        }

        /// <summary>
        /// Stores the absolute path as both FileName and FilePath, resets each plan's Reststueck to
        /// its SollStueck, and saves with the double-section-sign separator. Path.GetFullPath
        /// resolves a relative name against the current directory, so the stored path may differ
        /// from the argument.
        /// </summary>
        public void SaveOptimization(IPlaene plans, string filename)
        {
            string fullFilePath = Path.GetFullPath(filename);
            plans.Info.FileName = fullFilePath;
            plans.Info.FilePath = fullFilePath;
            foreach (IPlan plan in plans.PlanList)
            {
                plan.Plattendaten.Reststueck = plan.Plattendaten.SollStueck;
            }

            plans.Save("§§", fullFilePath);
        }

        /// <summary>
        /// Reads a saved plan file into OptimizationInfoData entries, one per MA200 record,
        /// replacing plans with an empty Plaene. The list always holds at least the initial
        /// placeholder entry. Records are handled in file order and depend on earlier ones: MA000
        /// sets inch parsing, MA010 parts precede the rect rows that look up their texts, MA200
        /// opens the plan later rows write to, and a stripe row precedes the rects of its list.
        /// </summary>
        public List<OptimizationInfoData> OpenOptimization(ref IPlaene plans, string path = "")
        {
            List<OptimizationInfoData> returnOicList = new List<OptimizationInfoData>();
            // Placeholder at index 0; the first MA200 fills it instead of adding a new entry,
            // because planCount is then 0 and the count check fails.
            returnOicList.Add(
                new OptimizationInfoData(new RectInfoCollection(), new RectInfoCollection(), new RectInfoCollection(), new Size(0, 0), string.Empty, 0, 0, 0, 0, 0, 1, 1, 1, 0, string.Empty,null,0,0,0,false,false,false,string.Empty));
            this._parseParts = new ParseParts();
            this._planIsInch = false;
            plans = new Model.PlanProcessModel.Plaene();

            // A missing file returns the placeholder list and an empty Plaene without raising an
            // error.
            if (!File.Exists(path))
            {
                return returnOicList;
            }

            // UDetect picks the text encoding from the file's content before the reader is opened.
            Encoding encoding = UDetect.DetectTextFileEncoding(path); // ANSI, UTF-8 or UTF-16 use encoding.EncodingName for details
            StreamReader reader = new StreamReader(path, encoding);

            string line = string.Empty;
            Guid guid;
            List<IBauteil> tempBauteiles = new List<IBauteil>();
            // id counts lines read, unrecognised ones included, and serves as the fallback rect ID
            // when a row has no ID column.
            int id = 0;
            returnOicList[0].SeparatingCut = 0;
            string filename = string.Empty;
            // Stays -1 until the first MA200; a row that writes to returnOicList[planCount] before
            // it indexes -1, and List throws ArgumentOutOfRangeException.
            int planCount = -1;

            while ((line = reader.ReadLine()) != null)
            {
                id++;
                RectInfo tempRectInfo = new RectInfo();
                // StringSplitOptions.None keeps empty columns so column positions stay fixed; an
                // empty value later parses to 0.
                string[] columns = line.Split(new[] { this._delimiter }, StringSplitOptions.None);
                // A fresh Guid per line, attached to every RectInfo created from that line.
                guid = Guid.NewGuid();
                // Record codes not listed below fall out of the switch and the line is ignored.
                switch (columns[0])
                {
                    case "MA000": // global string containing filname and Import type
                        // Column 2 must name PC7000; otherwise an error dialog is shown when a
                        // message box service is registered, and the placeholder list returns
                        // without further parsing.
                        if (columns[2] != "PC7000")
                        {
                            IMessageBoxService msg = ApplicationServices.GetService<IMessageBoxService>();
                            msg?.ShowMessageDialog(
                                new MessageDialogInfo
                                {
                                    Title = Phrase2String.GetString("TitleError"),
                                    Text = Phrase2String.GetString("ManualProcessFileLoadError"),
                                    Icon = MessageBoxImage.Exclamation,
                                    CancelButton = Phrase2String.GetString("ButtonCancel"),
                                    DefaultResult = MessageDialogResult.Cancel
                                });
                            reader.Dispose();
                            return returnOicList;
                        }

                        // "I" in column 5 switches numeric parsing to inch conversion for all
                        // following records; only in the other case is the file name taken from
                        // column 4, so an inch file leaves the file name empty.
                        if (columns[5].Equals("I"))
                        {
                            this._planIsInch = true;
                        }
                        else
                        {
                            filename = columns[4];
                        }

                        continue;

                    case "MA010": // part
                        tempBauteiles.Add(this._parseParts.ParseMA010(columns));
                        continue;

                    // Two layouts: with more than four columns the values come as value/flag
                    // pairs, otherwise as bare values that are all enabled. Example: 1200, true,
                    // 800, false gives axis 1 at 1200 enabled and axis 2 at 800 disabled; 1200,
                    // 800 alone enables both. Values go to planCount + 1, the entry the following
                    // MA200 fills, so this row is expected before its plan's MA200.
                    case "MA100":// cross saw value
                        if (columns.Count() > 4)
                        {
                            bool tempEnable = false;

                            if (columns.Count() > 2)
                            {
                                returnOicList[planCount + 1].CrossSawAxis1 = this.Parsedouble(columns[1]);
                                // bool.TryParse leaves tempEnable false on text it cannot read, so
                                // an unknown flag disables the axis.
                                bool.TryParse(columns[2], out tempEnable);
                                returnOicList[planCount + 1].CrossSawAxis1Enable = tempEnable;
                            }

                            if (columns.Count() > 4)
                            {
                                returnOicList[planCount + 1].CrossSawAxis2 = this.Parsedouble(columns[3]);
                                bool.TryParse(columns[4], out tempEnable);
                                returnOicList[planCount + 1].CrossSawAxis2Enable = tempEnable;
                            }

                            if (columns.Count() > 6)
                            {
                                returnOicList[planCount + 1].CrossSawAxis3 = this.Parsedouble(columns[5]);
                                bool.TryParse(columns[6], out tempEnable);
                                returnOicList[planCount + 1].CrossSawAxis3Enable = tempEnable;
                            }
                        }
                        else
                        {
                            if (columns.Count() > 1)
                            {
                                returnOicList[planCount + 1].CrossSawAxis1 = this.Parsedouble(columns[1]);
                                returnOicList[planCount + 1].CrossSawAxis1Enable = true;
                            }

                            if (columns.Count() > 2)
                            {
                                returnOicList[planCount + 1].CrossSawAxis2 = this.Parsedouble(columns[2]);
                                returnOicList[planCount + 1].CrossSawAxis2Enable = true;
                            }

                            if (columns.Count() > 3)
                            {
                                returnOicList[planCount + 1].CrossSawAxis3 = this.Parsedouble(columns[3]);
                                returnOicList[planCount + 1].CrossSawAxis3Enable = true;
                            }
                        }

                        continue; // Querschnittsäge 1- 3

                    // Starts the next entry, adding one only when the list is too short so the
                    // placeholder serves the first plan. Column map: 1 material code, 2 thickness,
                    // 5 board height, 6 board width, 7 target, 8 remaining, 9 stack, 10 to 13
                    // trims left, right, top, bottom, 14 saw blade width, 16 optional material
                    // group.
                    case "MA200": // new plan
                        planCount++;
                        if (returnOicList.Count <= planCount)
                        {
                            returnOicList.Add(
                                new OptimizationInfoData(
                                    new RectInfoCollection(),
                                    new RectInfoCollection(),
                                    new RectInfoCollection(),
                                    new Size(0, 0),
                                    string.Empty,
                                    0,
                                    0,
                                    0,
                                    0,
                                    0,
                                    1,
                                    1,
                                    1,
                                    0,
                                    string.Empty,null,0,0,0,false,false,false,string.Empty));
                        }

                        returnOicList[planCount].MaterialCode = columns[1];
                        // Size takes width first, so column 6 is the width and column 5 the
                        // height; with inch parsing both are converted.
                        returnOicList[planCount].BoardSize = new Size(this.Parsedouble(columns[6]), this.Parsedouble(columns[5]));
                        returnOicList[planCount].TrimAlongLeft = this.Parsedouble(columns[10]);
                        returnOicList[planCount].TrimAlongRight = this.Parsedouble(columns[11]);
                        returnOicList[planCount].TrimCrosswiseUp = this.Parsedouble(columns[12]);
                        returnOicList[planCount].TrimCrosswiseDown = this.Parsedouble(columns[13]);
                        returnOicList[planCount].Thickness = this.Parsedouble(columns[2]);
                        // Quantities go through Parseint, which never applies inch conversion.
                        returnOicList[planCount].TargetQuantity = this.Parseint(columns[7]);
                        returnOicList[planCount].RemainingQuantity = this.Parseint(columns[8]);
                        returnOicList[planCount].Stack = this.Parseint(columns[9]);
                        returnOicList[planCount].SawBladeWidth = this.Parsedouble(columns[14]);
                        if (columns.Length > 16)
                        {
                            returnOicList[planCount].MaterialGroup = columns[16];
                        }

                        continue;

                    // Each flag is enabled only when its column is non-empty, while an empty
                    // column still parses to 0. Vorritzer is true for value 1, Bearbeitung is true
                    // for value 0, and the milling type maps FS to 1, TS to 2 and anything else to
                    // 0 with the flag disabled.
                    case "MA205": // Beschickungstyp ,Stapelordnung ,Vorritzer ,Bearbeitung , Fräsart
                        returnOicList[planCount].Fasenparameter = new MA205();
                        returnOicList[planCount].Fasenparameter.Beschickungstyp.Value = this.Parseint(columns[1]);
                        returnOicList[planCount].Fasenparameter.Beschickungstyp.Enable = !string.IsNullOrEmpty(columns[1]);
                        returnOicList[planCount].Fasenparameter.Stapelplatz.Value = this.Parseint(columns[2]);
                        returnOicList[planCount].Fasenparameter.Stapelplatz.Enable = !string.IsNullOrEmpty(columns[2]);
                        returnOicList[planCount].Fasenparameter.Vorritzer.Value = this.Parseint(columns[3]) == 1;

                        returnOicList[planCount].Fasenparameter.Vorritzer.Enable = !string.IsNullOrEmpty(columns[3]);
                        returnOicList[planCount].Fasenparameter.Bearbeitung.Value = this.Parseint(columns[4]) == 0;

                        returnOicList[planCount].Fasenparameter.Bearbeitung.Enable = !string.IsNullOrEmpty(columns[4]);
                        if (columns[5] == "FS")
                        {
                            returnOicList[planCount].Fasenparameter.Fraeseart.Value = 1;
                            returnOicList[planCount].Fasenparameter.Fraeseart.Enable = true;
                        }
                        else if (columns[5] == "TS")
                        {
                            returnOicList[planCount].Fasenparameter.Fraeseart.Value = 2;
                            returnOicList[planCount].Fasenparameter.Fraeseart.Enable = true;
                        }
                        else
                        {
                            returnOicList[planCount].Fasenparameter.Fraeseart.Value = 0;
                            returnOicList[planCount].Fasenparameter.Fraeseart.Enable = false;
                        }

                        continue;

                    // Stripe marker in the main-plan list, carrying the stripe width from column
                    // 1, Count 1 and the description Streifen.
                    case "MA300": // new stripe
                        returnOicList[planCount].HauptplanRects.Add(new RectInfo(this.Parsedouble(columns[1]), 0, 0, 0, 1, "Streifen", string.Empty, guid));

                        continue;

                    // Main-plan rect rows. Codes ending in 1 use the texture layout with the ID in
                    // column 5; MA310 and MA319 use the plain layout with the ID in column 4. A
                    // row whose ID equals that of the list's last entry only raises that entry's
                    // Count, so consecutive identical pieces collapse into one RectInfo. Last()
                    // needs a preceding entry in the list, which a stripe row supplies.
                    case "MA310":
                    case "MA311":
                    case "MA319": // rect in stripe
                        tempRectInfo = this.ParserectInfo(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].HauptplanRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].HauptplanRects.Last().Count++;
                            continue;
                        }

                        // Texture
                        foreach (var bauteil in tempBauteiles)
                        {
                            // Copies Text1 and the Auto marker from the first MA010 part with the
                            // same Id; parts read after this row are not consulted.
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].HauptplanRects.Add(tempRectInfo);

                        continue;

                    // Same handling as the rows above; these codes also land in the main-plan
                    // list, with the same ID merge and text lookup.
                    case "MA320":
                    case "MA321":
                        tempRectInfo = this.ParserectInfo(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].HauptplanRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].HauptplanRects.Last().Count++;
                            continue;
                        }
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].HauptplanRects.Add(tempRectInfo);
                        continue;

                    case "MA330":
                    case "MA331":
                        tempRectInfo = this.ParserectInfo(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].HauptplanRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].HauptplanRects.Last().Count++;
                            continue;
                        }
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].HauptplanRects.Add(tempRectInfo);
                        continue;
                    case "MA340":
                    case "MA341":
                        tempRectInfo = this.ParserectInfo(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].HauptplanRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].HauptplanRects.Last().Count++;
                            continue;
                        }
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].HauptplanRects.Add(tempRectInfo);
                        continue;
                    // Separating cut for a lengthwise-head plan; MA700 below stores the same field
                    // for cross-head plans.
                    case "MA600": // Trennschnitt
                        returnOicList[planCount].SeparatingCut = this.Parsedouble(columns[1]);
                        continue;

                    // Lengthwise-head stripe marker, built like the main-plan MA300 marker but
                    // added to LaengskopfRects; a non-empty LaengskopfRects is what makes Refresh
                    // choose a lengthwise-head plan when no cross-head rects exist.
                    case "MA605": // reststreifen
                        returnOicList[planCount].LaengskopfRects.Add(new RectInfo(this.Parsedouble(columns[1]), 0, 0, 0, 1, "Streifen", string.Empty, guid));

                        continue;
                    // Lengthwise-head rects, merged and enriched like main-plan rects but
                    // collected in LaengskopfRects.
                    case "MA610":
                    case "MA611":
                    case "MA619":
                        tempRectInfo = this.ParserectInfo(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].LaengskopfRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].LaengskopfRects.Last().Count++;
                            continue;
                        }

                        // Texture
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].LaengskopfRects.Add(tempRectInfo);

                        continue;

                    case "MA620":
                    case "MA621":
                        tempRectInfo = this.ParserectInfo(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].LaengskopfRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].LaengskopfRects.Last().Count++;
                            continue;
                        }
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].LaengskopfRects.Add(tempRectInfo);
                        continue;

                    case "MA630":
                    case "MA631":
                        tempRectInfo = this.ParserectInfo(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].LaengskopfRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].LaengskopfRects.Last().Count++;
                            continue;
                        }
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].LaengskopfRects.Add(tempRectInfo);
                        continue;
                    case "MA640":
                    case "MA641":
                        tempRectInfo = this.ParserectInfo(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].LaengskopfRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].LaengskopfRects.Last().Count++;
                            continue;
                        }
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].LaengskopfRects.Add(tempRectInfo);
                        continue;
                    // Stores the cut and adds a placeholder entry with all numeric arguments 0 to
                    // QuerkopfRects. That entry makes the list non-empty, so Refresh builds a
                    // cross-head plan, and it gives the following rect rows a predecessor for
                    // their Last() comparison.
                    case "MA700":// Trennschnitt
                        returnOicList[planCount].SeparatingCut = this.Parsedouble(columns[1]);
                        returnOicList[planCount].QuerkopfRects.Add(new RectInfo(0, 0, 0, 0, 1, "Streifen", string.Empty, guid));
                        continue;
                    // Cross-head stripe marker in QuerkopfRects, with the width from column 1.
                    case "MA400": // Streifen
                        returnOicList[planCount].QuerkopfRects.Add(new RectInfo(this.Parsedouble(columns[1]), 0, 0, 0, 1, "Streifen", string.Empty, guid));
                        continue;

                    // Cross-head rects go through ParserectInfoCross, which reads height from
                    // column 2 and width from column 3, the reverse of the main-plan layout.
                    case "MA410": // Querkopf
                    case "MA411":
                    case "MA419":
                        tempRectInfo = this.ParserectInfoCross(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].QuerkopfRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].QuerkopfRects.Last().Count++;
                            continue;
                        }

                        // Texture
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].QuerkopfRects.Add(tempRectInfo);

                        continue;

                    case "MA420":
                    case "MA421":
                        tempRectInfo = this.ParserectInfoCross(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].QuerkopfRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].QuerkopfRects.Last().Count++;
                            continue;
                        }
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].QuerkopfRects.Add(tempRectInfo);
                        continue;

                    case "MA430":
                    case "MA431":
                        tempRectInfo = this.ParserectInfoCross(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].QuerkopfRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].QuerkopfRects.Last().Count++;
                            continue;
                        }
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].QuerkopfRects.Add(tempRectInfo);
                        continue;
                    case "MA440":
                    case "MA441":
                        tempRectInfo = this.ParserectInfoCross(columns, id);
                        tempRectInfo.Guid = guid;
                        if (returnOicList[planCount].QuerkopfRects.Last().ID == tempRectInfo.ID)
                        {
                            returnOicList[planCount].QuerkopfRects.Last().Count++;
                            continue;
                        }
                        foreach (var bauteil in tempBauteiles)
                        {
                            if (tempRectInfo.ID == bauteil.Id)
                            {
                                tempRectInfo.Text1 = bauteil.Text1;
                                if (bauteil.Text11 == "Auto")
                                {
                                    tempRectInfo.AutoLength = true;
                                }

                                break;
                            }
                        }
                        returnOicList[planCount].QuerkopfRects.Add(tempRectInfo);
                        continue;
                }
            }

            // Reader released before the post-pass; on the early MA000 return it is disposed there
            // instead.
            reader.Dispose();

            // Falsche Dateien Ignorieren
            foreach (OptimizationInfoData infoData in returnOicList)
            {
                // Every entry gets the file name from MA000, which stays empty when the file was
                // in inch units or had no MA000.
                infoData.Filename = filename;
                // An entry with no rects in any list gets one empty RectInfo in its main-plan
                // list, and a board below 0.01 in both dimensions becomes 1 by 1. Example: a file
                // holding only MA000 returns the placeholder with a 1 by 1 board and one empty
                // rect.
                if (!infoData.HauptplanRects.Any() && !infoData.QuerkopfRects.Any() && !infoData.LaengskopfRects.Any())
                {
                    if (Math.Abs(infoData.BoardSize.Height) < 0.01)
                    {
                        if (Math.Abs(infoData.BoardSize.Width) < 0.01)
                        {
                            infoData.BoardSize = new Size(1, 1);
                        }
                    }

                    infoData.HauptplanRects.Add(new RectInfo());
                }
            }

            return returnOicList;
        }

        private RectInfo ParserectInfo(string[] columns, int id)
        {
            if (columns[0].EndsWith("1"))
            {
                return this.ParserectInfoTexture(columns, id);
            }

            var returnValue = new RectInfo();
            returnValue.Description = columns[1];
            returnValue.Height = this.Parsedouble(columns[3]);
            returnValue.Width = this.Parsedouble(columns[2]);
            returnValue.ID = columns.Count() > 4 ? this.Parseint(columns[4]) : id;
            returnValue.Count = 1;
            return returnValue;
        }

        /// <summary>
        /// Cross-head layout: the same columns as the main-plan layout but with height in column 2
        /// and width in column 3.
        /// </summary>
        private RectInfo ParserectInfoCross(string[] columns, int id)
        {
            if (columns[0].EndsWith("1"))
            {
                return this.ParserectInfoCrossTexture(columns, id);
            }

            var returnValue = new RectInfo();
            returnValue.Description = columns[1];
            returnValue.Height = this.Parsedouble(columns[2]);
            returnValue.Width = this.Parsedouble(columns[3]);
            returnValue.ID = columns.Count() > 4 ? this.Parseint(columns[4]) : id;
            returnValue.Count = 1;
            return returnValue;
        }

        /// <summary>
        /// Texture layout for main-plan rects: the ID sits in column 5, a row of five or fewer
        /// columns falls back to the line counter, and column 4 is not read.
        /// </summary>
        private RectInfo ParserectInfoTexture(string[] columns, int id)
        {
            var returnValue = new RectInfo();
            returnValue.Description = columns[1];
            returnValue.Height = this.Parsedouble(columns[3]);
            returnValue.Width = this.Parsedouble(columns[2]);
            returnValue.ID = columns.Count() > 5 ? this.Parseint(columns[5]) : id;
            returnValue.Count = 1;
            return returnValue;
        }

        /// <summary>
        /// Cross-head texture layout: height in column 2, width in column 3, ID in column 5 with
        /// the same fallback.
        /// </summary>
        private RectInfo ParserectInfoCrossTexture(string[] columns, int id)
        {
            var returnValue = new RectInfo();
            returnValue.Description = columns[1];
            returnValue.Height = this.Parsedouble(columns[2]);
            returnValue.Width = this.Parsedouble(columns[3]);
            returnValue.ID = columns.Count() > 5 ? this.Parseint(columns[5]) : id;
            returnValue.Count = 1;
            return returnValue;
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Any, so the dot is the decimal point
        /// and a comma counts as a group separator: "12.5" gives 12.5 while "12,5" gives 125.
        /// Unreadable or empty text gives 0. When the file declared inch units, the value goes
        /// through Convert before being returned.
        /// </summary>
        private double Parsedouble(string input)
        {
            double temp = 0;
            double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out temp);
            if (this._planIsInch)
            {
                return temp.Convert(2, false); // to MM
            }

            return temp;
        }

        /// <summary>
        /// Integer parse in the current culture with default styles; anything unreadable, empty or
        /// with decimals gives 0, and no unit conversion is applied.
        /// </summary>
        private int Parseint(string input)
        {
            int temp = 0;
            int.TryParse(input, out temp);
            return temp;
        }

        /// <summary>
        /// Recomputes rectangle positions for every plan, choosing one layout per plan by testing
        /// in turn QuerstreifenHauptPlan, HauptPlan, a lengthwise head with separating cut, a cross
        /// head, and a bare main plan. Each branch threads the same six running values by reference
        /// through CalculatePosition, but several pass them in a different order, which changes
        /// which axis each value drives. Most branches also set Texture on rectangles that carry
        /// ids.
        /// </summary>
        private void Positioning(ref IPlaene Plaene)
        {
            if (Plaene.PlanList == null)
            {
                return;
            }

            foreach (var plan in Plaene.PlanList)
            {
                if (plan is QuerstreifenHauptPlan)
                {
                    // In this layout the width direction carries the stripe progress, so
                    // breiteremaining is the value that shrinks per stripe.
                    double posx = 0, posy = 0, lengthdone = 0, lengthremaining = 0, breitedone = 0, breiteremaining = 0;
                    double restLength = 0;

                    bool _restVorneHinten = false;
                    // The remaining-piece-back setting is requested per plan; with no reply it
                    // stays false.
                    Messenger.Default.Send(new NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", value => _restVorneHinten = value));

                    bool hasCut = false;
                    // A cut counts only when the first entry of SchnittList has a non-zero Mass.
                    if (plan.SchnittList != null && plan.SchnittList.Any())
                    {
                        var firstCutMeasure = plan.SchnittList[0].Mass;
                        hasCut = !firstCutMeasure.Equals(0);
                    }

                    // With a cut or the remaining-piece-back setting, the start value is the stack
                    // of bottom trim, kerf and every stripe with its kerf and cutout; otherwise it
                    // is the plate Breite. Example: bottom trim 10, kerf 4, stripes 600 and 400
                    // without cutout give 14 + 604 + 404 = 1022.
                    if (hasCut || _restVorneHinten)
                    {
                        restLength += plan.Plattendaten.BesBreiteUnten + this._sawBladeWidth;

                        foreach (var stripeIn in plan.StreifenList)
                        {

                            restLength += stripeIn.Streifendaten.Streifenbreite + this._sawBladeWidth + stripeIn.Streifendaten.Freischnittbreite;

                        }

                        breiteremaining = restLength;

                    }
                    else
                    {
                        breiteremaining = plan.Plattendaten.Breite;
                    }

                    foreach (var stripeIn in plan.StreifenList)
                    {
                        for (int i = 0; i < stripeIn.BauteilList.Count; i++)
                        {
                            Rechteck currentRect = stripeIn.BauteilList[i] as Rechteck;
                            if (currentRect != null)
                            {
                                // Texture comes from the Maserung flag of the part whose id is the
                                // rectangle's first IdList key.
                                if (currentRect.IdList.Any())
                                {
                                    currentRect.Texture = plan.GetComponentbyId(currentRect.IdList.Keys.First()).Maserung ? TextureType.Texture : TextureType.Notexture;
                                }

                                // posy and posx exchange slots, lengthremaining fills the
                                // done-length slot and breiteremaining the remaining-length slot,
                                // so CalculatePosition advances this layout along the other axis;
                                // lengthremaining is reset to 0 after each stripe.
                                currentRect.CalculatePosition(
                                    ref posy,
                                    ref posx,
                                    ref lengthremaining,
                                    ref breiteremaining,
                                    ref breitedone,
                                    ref lengthdone,
                                    i > 0 ? stripeIn.BauteilList[i - 1] : null,
                                    stripeIn.BauteilList,
                                    i,
                                    this._sawBladeWidth);
                            }
                        }

                        // Example: start 1022, stripe 600, no cutout and kerf 4 leave 418 for the
                        // next stripe.
                        breiteremaining -= (stripeIn.Streifendaten.Streifenbreite + stripeIn.Streifendaten.Freischnittbreite);
                        breiteremaining -= this._sawBladeWidth;
                        lengthremaining = 0;
                    }
                }
                else if (plan is HauptPlan)
                {
                    double posx = 0, posy = 0, lengthdone = 0, lengthremaining = 0, breitedone = 0, breiteremaining = 0;
                    double restLength = 0;

                    bool _restVorneHinten = false;
                    Messenger.Default.Send(new NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", value => _restVorneHinten = value));

                    bool hasCut = false;
                    if (plan.SchnittList != null && plan.SchnittList.Any())
                    {
                        var firstCutMeasure = plan.SchnittList[0].Mass;
                        hasCut = !firstCutMeasure.Equals(0);
                    }

                    // The first two branches produce the same sum, so only the
                    // remaining-piece-back setting decides between the stacked stripe length and
                    // the plate Breite here.
                    if (hasCut && _restVorneHinten)
                    {
                        restLength += plan.Plattendaten.BesBreiteUnten + this._sawBladeWidth;
                        foreach (var stripeIn in plan.StreifenList)
                        {

                            restLength += stripeIn.Streifendaten.Streifenbreite + this._sawBladeWidth + stripeIn.Streifendaten.Freischnittbreite;

                        }
                        lengthremaining = restLength;
                    }
                    else if (_restVorneHinten)
                    {
                        restLength += plan.Plattendaten.BesBreiteUnten + this._sawBladeWidth;
                        foreach (var stripeIn in plan.StreifenList)
                        {

                            restLength += stripeIn.Streifendaten.Streifenbreite + this._sawBladeWidth + stripeIn.Streifendaten.Freischnittbreite;

                        }
                        lengthremaining = restLength;
                    }
                    else
                    {
                        lengthremaining = plan.Plattendaten.Breite;
                    }


                    foreach (var stripeIn in plan.StreifenList)
                    {
                        for (int i = 0; i < stripeIn.BauteilList.Count; i++)
                        {
                            Rechteck currentRect = stripeIn.BauteilList[i] as Rechteck;
                            if (currentRect != null)
                            {
                                if (currentRect.IdList.Any())
                                {
                                    if (currentRect.Texture == TextureType.Notexture)
                                    {
                                        currentRect.Texture = TextureType.Notexture;
                                    }
                                }

                                currentRect.CalculatePosition(
                                    ref posx,
                                    ref posy,
                                    ref lengthdone,
                                    ref lengthremaining,
                                    ref breitedone,
                                    ref breiteremaining,
                                    i > 0 ? stripeIn.BauteilList[i - 1] : null,
                                    stripeIn.BauteilList,
                                    i,
                                    this._sawBladeWidth);
                            }
                        }

                        lengthremaining -= (stripeIn.Streifendaten.Streifenbreite + stripeIn.Streifendaten.Freischnittbreite);
                        lengthremaining -= this._sawBladeWidth;
                        lengthdone = 0;
                    }
                }
                else if (plan.Laengskopf != null && plan.Laengskopf.StreifenList != null && plan.Trennschnitt != null)
                {
                    // Lengthwise head: start values come from plate Laenge minus separating cut
                    // minus kerf, and the arguments are rotated so lengthdone and lengthremaining
                    // fill the x and y slots, posy the done-length slot and breiteused the
                    // remaining-length slot. Example: Laenge 2800, cut 600, kerf 4 give 2196 for
                    // posy, lengthdone, breitedone and breiteremaining, while breiteused starts at
                    // the plate Breite.
                    double posx = 0, posy = plan.Plattendaten.Laenge - plan.Trennschnitt.Mass - this._sawBladeWidth, lengthdone = plan.Plattendaten.Laenge - plan.Trennschnitt.Mass - this._sawBladeWidth, lengthremaining = 0, breitedone = plan.Plattendaten.Laenge - plan.Trennschnitt.Mass - this._sawBladeWidth, breiteremaining = plan.Plattendaten.Laenge - plan.Trennschnitt.Mass - this._sawBladeWidth, breiteused = plan.Plattendaten.Breite;
                    foreach (var stripe in plan.Laengskopf.StreifenList)
                    {
                        for (int i = 0; i < stripe.BauteilList.Count; i++)
                        {
                            Rechteck currentRect = stripe.BauteilList[i] as Rechteck;
                            if (currentRect != null)
                            {
                                if (currentRect.IdList.Any())
                                {
                                    currentRect.Texture = TextureType.Notexture;
                                }

                                currentRect.CalculatePosition(
                                    ref lengthdone,
                                    ref lengthremaining,
                                    ref posy,
                                    ref breiteused,
                                    ref breiteremaining,
                                    ref breitedone,
                                    i > 0 ? stripe.BauteilList[i - 1] : null,
                                    stripe.BauteilList,
                                    i,
                                    this._sawBladeWidth);
                            }
                        }

                        // Each lengthwise stripe shrinks breiteused by width, cutout and kerf, and
                        // posy returns to the head's starting offset for the next stripe.
                        breiteused -= (stripe.Streifendaten.Streifenbreite + stripe.Streifendaten.Freischnittbreite);
                        breiteused -= this._sawBladeWidth;
                        posy = plan.Plattendaten.Laenge - plan.Trennschnitt.Mass - this._sawBladeWidth;
                    }

                    // The main plan of a lengthwise-head plan restarts from zero with the full
                    // plate Breite, uses the same rotated argument order, and resets posy to 0
                    // after each stripe.
                    lengthremaining = 0;
                    lengthdone = 0;
                    posy = 0;
                    breiteused = plan.Plattendaten.Breite;
                    breiteremaining = 0;
                    breitedone = 0;
                    foreach (var stripe in plan.Hauptplan.StreifenList)
                    {
                        for (int i = 0; i < stripe.BauteilList.Count; i++)
                        {
                            Rechteck currentRect = stripe.BauteilList[i] as Rechteck;
                            if (currentRect != null)
                            {
                                if (currentRect.IdList.Any())
                                {
                                    currentRect.Texture = TextureType.Notexture;
                                }

                                currentRect.CalculatePosition(
                                    ref lengthdone,
                                    ref lengthremaining,
                                    ref posy,
                                    ref breiteused,
                                    ref breiteremaining,
                                    ref breitedone,
                                    i > 0 ? stripe.BauteilList[i - 1] : null,
                                    stripe.BauteilList,
                                    i,
                                    this._sawBladeWidth);
                            }
                        }

                        breiteused -= (stripe.Streifendaten.Streifenbreite + stripe.Streifendaten.Freischnittbreite);
                        breiteused -= this._sawBladeWidth;
                        posy = 0;
                    }
                }
                else if (plan.Querkopf != null && plan.Querkopf.StreifenList != null)
                {
                    // Cross head: the running length starts at the plate Laenge and shrinks per
                    // stripe; the main plan afterwards starts over with the plate Breite.
                    double posx = 0, posy = 0, lengthdone = 0, lengthremaining = plan.Plattendaten.Laenge, breitedone = 0, breiteremaining = 0;
                    foreach (var stripe in plan.Querkopf.StreifenList)
                    {
                        for (int i = 0; i < stripe.BauteilList.Count; i++)
                        {
                            Rechteck currentRect = stripe.BauteilList[i] as Rechteck;
                            if (currentRect != null)
                            {
                                if (currentRect.IdList.Any())
                                {
                                    currentRect.Texture = TextureType.Notexture;
                                }

                                currentRect.CalculatePosition(
                                    ref posx,
                                    ref posy,
                                    ref lengthdone,
                                    ref lengthremaining,
                                    ref breitedone,
                                    ref breiteremaining,
                                    i > 0 ? stripe.BauteilList[i - 1] : null,
                                    stripe.BauteilList,
                                    i,
                                    this._sawBladeWidth);
                            }
                        }

                        lengthremaining -= (stripe.Streifendaten.Streifenbreite + stripe.Streifendaten.Freischnittbreite);
                        lengthremaining -= this._sawBladeWidth;
                        lengthdone = 0;
                    }

                    posx = 0;
                    posy = 0;
                    lengthdone = 0;
                    lengthremaining = plan.Plattendaten.Breite;
                    breitedone = 0;
                    breiteremaining = 0;
                    foreach (var stripe in plan.Hauptplan.StreifenList)
                    {
                        for (int i = 0; i < stripe.BauteilList.Count; i++)
                        {
                            Rechteck currentRect = stripe.BauteilList[i] as Rechteck;
                            if (currentRect != null)
                            {
                                if (currentRect.IdList.Any())
                                {
                                    currentRect.Texture = TextureType.Notexture;
                                }

                                currentRect.CalculatePosition(
                                    ref posx,
                                    ref posy,
                                    ref lengthdone,
                                    ref lengthremaining,
                                    ref breitedone,
                                    ref breiteremaining,
                                    i > 0 ? stripe.BauteilList[i - 1] : null,
                                    stripe.BauteilList,
                                    i,
                                    this._sawBladeWidth);
                            }
                        }

                        // Kerf is folded into one subtraction here; the result equals the two-step
                        // form used in the other branches.
                        lengthremaining -= (stripe.Streifendaten.Streifenbreite + stripe.Streifendaten.Freischnittbreite + this._sawBladeWidth);
                        lengthdone = 0;
                    }
                }
                else if (plan.Hauptplan != null && plan.Hauptplan.StreifenList != null)
                {
                    // Bare main plan: plain argument order, starting at 0 with the plate Breite as
                    // remaining length.
                    double posx = 0, posy = 0, lengthdone = 0, lengthremaining = plan.Plattendaten.Breite, breitedone = 0, breiteremaining = 0;
                    foreach (var stripe in plan.Hauptplan.StreifenList)
                    {
                        for (int i = 0; i < stripe.BauteilList.Count; i++)
                        {
                            Rechteck currentRect = stripe.BauteilList[i] as Rechteck;
                            if (currentRect != null)
                            {
                                if (currentRect.IdList.Any())
                                {
                                    currentRect.Texture = TextureType.Notexture;
                                }

                                currentRect.CalculatePosition(
                                    ref posx,
                                    ref posy,
                                    ref lengthdone,
                                    ref lengthremaining,
                                    ref breitedone,
                                    ref breiteremaining,
                                    i > 0 ? stripe.BauteilList[i - 1] : null,
                                    stripe.BauteilList,
                                    i,
                                    this._sawBladeWidth);
                            }
                        }

                        lengthremaining -= (stripe.Streifendaten.Streifenbreite + stripe.Streifendaten.Freischnittbreite + this._sawBladeWidth);
                        lengthdone = 0;
                    }
                }
            }
        }
    }
}
