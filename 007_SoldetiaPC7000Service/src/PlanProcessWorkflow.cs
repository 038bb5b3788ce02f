/*
 * Turns one cutting plan into an ordered list of sub-plans, each with its own list of cuts, and
 * appends them to the plan collection passed by reference. BuildingWorkflow is the entry point. It
 * fills the static settings fields through MvvmLight Messenger queries. A HauptPlan then gets its
 * cut list from Schnittliste and is split strip by strip through RekursionList or
 * BackRekursionList, which turn each strip into a new plan (StreifenzuPlan or SpannungsfreizuPlan)
 * and recurse. Head plans are first split into a rotated head-cut plan plus main plans, which
 * re-enter BuildingWorkflow. Schnittliste and the split helpers read the static fields, so they
 * depend on a preceding BuildingWorkflow call having loaded them; otherwise they see zero or older
 * values.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soldetia.PC7000.Service
{
    /// <summary>
    /// Für die Abarbeitung der Schnitte von Quer und Hauptstreifen
    /// </summary>
    public static class PlanProcessWorkflow
    {
        #region Felder

        /// <summary>
        /// Clamp geometry read in GetMaxPlatesSideBySide from "GetKlemmerWidth" and
        /// "GetKlemmerLength"; the width is used as the span around each clamp position.
        /// </summary>
        public static double _clampWidth = 0;
        public static double _clampLength = 0;
        /// <summary>
        /// Fifteen clamp positions, filled by GetMaxPlatesSideBySide from "GetKlemmer1" to
        /// "GetKlemmer15" into indices 0 to 14, read in that order when placing strips.
        /// </summary>
        public static int[] _clamps = new int[15];
        /// <summary>
        /// Written by Schnittliste from "GetNotePlateSize" on every call and read there to decide
        /// whether Checkmeasures runs; Checkmeasures queries its own local copy of the same
        /// setting.
        /// </summary>
        public static bool bExactPlateMasses = false;
        /// <summary>
        /// Loaded in BuildingWorkflow from "GetForceTrimming". In the normalRestVorne case, true
        /// keeps single rest parts from being folded into the previous cut and changes which
        /// Checkmeasures variant runs.
        /// </summary>
        public static bool _forceTrimming = false;
        /// <summary>
        /// Loaded in BuildingWorkflow; when true, KopfPlanzuHauptplaenen first emits a separate
        /// plan that cuts off the left length trim before splitting the head plan.
        /// </summary>
        public static bool _robotFeedStatus = false;
        /// <summary>
        /// Loaded in BuildingWorkflow from "GetTensionfreeType". The tension-free cases in
        /// Schnittliste clear all ID and GUID lists on their cuts when it is false; the recursion
        /// methods re-query the same setting into locals of this name.
        /// </summary>
        public static bool _tensionfreeImmersion = false;
        /// <summary>
        /// Width of each waste cut, used in the normal cases of Schnittliste only when
        /// _wasteShreddingActivate is also true and this value is above zero.
        /// </summary>
        public static double _wasteFlipWidth = 0;
        /// <summary>
        /// Saw kerf loaded in BuildingWorkflow. Nearly every measure adds it once per strip, so a
        /// strip occupies Streifenbreite + Freischnittbreite + _sawbladewidth of plate width.
        /// </summary>
        private static double _sawbladewidth = 0;
        public static bool _wasteShreddingActivate = false;
        /// <summary>
        /// Used only by the normalRestVorne case to decide whether the last two strips are left
        /// without a merged final cut (the eco case).
        /// </summary>
        private static double _destackingConveyorWidth = 0;

        #endregion

        /// <summary>
        /// Prozesskette der Bearbeitung
        /// </summary>
        /// <param name="plan">Aktueller Plan der bearbeitet wird</param>
        /// <param name="plaene">Liste der Beschnittpläne</param>
        public static void BuildingWorkflow(Plan plan, ref IPlaene plaene, bool tensionfreecut, bool b = false)
        {
            // Recursive calls for strips of a cross head pass b = true so the depth already set on
            // the strip plan survives; any other call starts a new plan at depth 2.
            if (b == false)
            {
                plan.Countdepth = 2;
            }
            //Bestimmung der Bearbeitungsreihenfolge
            bool order = false;
            // Each Send runs the callback only if a registered recipient executes it; with no
            // recipient the local or field keeps the value it held before the query.
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetOrderOfStripProcessing", value => order = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetSawbladeWidth", value => _sawbladewidth = value));
            bool restVorneHinten = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", value => restVorneHinten = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetRobotFeedStatus", value => _robotFeedStatus = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetTensionfreeType", value => _tensionfreeImmersion = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetWasteFlapWidth", value => _wasteFlipWidth = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetWasteShreddingActive", value => _wasteShreddingActivate = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetForceTrimming", value => _forceTrimming = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetDestackingConveyorWidth", value => _destackingConveyorWidth = value));

            // Because == binds tighter than &, this reads order & (tensionfreecut == false), so
            // the forward, turntable-aware RekursionList runs only when strip order is set and the
            // plan is not tension-free; every other combination uses BackRekursionList.
            if (order & tensionfreecut == false)
            {
                // A HauptPlan needs no splitting: its top-level cut list is computed first, then
                // the plan itself and its strips are added by the recursion.
                if (plan is HauptPlan)
                {
                    //Aufruf wenn es sich um einen Hauptplan handelt
                    plan.SchnittList = Schnittliste(plan, tensionfreecut, restVorneHinten, true); ;
                    RekursionList(plan, ref plaene, true, restVorneHinten);
                }
                else
                {
                    //Aufruf wenn es sich um einen Kopfplan handelt ohne Mittelschnitt
                    if ((plan.Trennschnitt == null || System.Math.Abs(plan.Trennschnitt.Mass) < 0.05) && plan is KopfPlan)
                    {
                        KopfPlanzuHauptplaenen(plan, ref plaene, true);
                    }
                    else if (plan.Trennschnitt == null || System.Math.Abs(plan.Trennschnitt.Mass)<0.05)
                    {
                        BuildingWorkflow(KopfzuHauptplan(plan, true), ref plaene, tensionfreecut);
                        return;
                    }
                    else
                    {
                        //Aufruf wenn es sich um einen Kopfplan mit Mittelschnitt handelt
                        KopfPlanzuHauptplaenenmitTrennschnitt(plan, ref plaene, true);
                    }
                }
            }
            else if (tensionfreecut)
            {
                // This branch and the following else branch run the same steps; both process
                // strips from last to first.
                if (plan is HauptPlan)
                {
                    plan.SchnittList = Schnittliste(plan, tensionfreecut, restVorneHinten, true);
                    BackRekursionList(plan, ref plaene, true, restVorneHinten);
                }
                else
                {
                    //Aufruf wenn es sich um einen Kopfplan handelt ohne Mittelschnitt
                    if ((plan.Trennschnitt == null || System.Math.Abs(plan.Trennschnitt.Mass) < 0.05) && plan is KopfPlan)
                    {
                        KopfPlanzuHauptplaenen(plan, ref plaene, true);
                    }
                    else if (plan.Trennschnitt == null || System.Math.Abs(plan.Trennschnitt.Mass) < 0.05)
                    {
                        BuildingWorkflow(KopfzuHauptplan(plan, true), ref plaene, tensionfreecut);
                        return;
                    }
                    else
                    {
                        //Aufruf wenn es sich um einen Kopfplan mit Mittelschnitt handelt
                        KopfPlanzuHauptplaenenmitTrennschnitt(plan, ref plaene, true);
                    }
                }
            }
            else
            {
                if (plan is HauptPlan)
                {
                    //Aufruf wenn es sich um einen Hauptplan handelt
                    plan.SchnittList = Schnittliste(plan, tensionfreecut, restVorneHinten, true);
                    BackRekursionList(plan, ref plaene, true, restVorneHinten);
                }
                else
                {
                    //Aufruf wenn es sich um einen Kopfplan handelt ohne Mittelschnitt
                    if ((plan.Trennschnitt == null || System.Math.Abs(plan.Trennschnitt.Mass) < 0.05) && plan is KopfPlan)
                    {
                        KopfPlanzuHauptplaenen(plan, ref plaene, true);
                    }
                    else if (plan.Trennschnitt == null || System.Math.Abs(plan.Trennschnitt.Mass) < 0.05)
                    {
                        BuildingWorkflow(KopfzuHauptplan(plan, true), ref plaene, tensionfreecut);
                        return;
                    }
                    else
                    {
                        //Aufruf wenn es sich um einen Kopfplan mit Mittelschnitt handelt
                        KopfPlanzuHauptplaenenmitTrennschnitt(plan, ref plaene, true);
                    }
                }
            }

            // Every call renumbers the whole collection by list position, so nested calls leave
            // numbers that the outermost call then overwrites; the final numbers equal the list
            // indices.
            for (int i = 0; i < plaene.PlanList.Count; i++)
            {
                plaene.PlanList[i].WorkflowPlanNumber = i;
            }
        }

        /// <summary>
        /// Umwandlung eines Kopfplans in zwei Hauptpläne
        /// </summary>
        /// <param name="initplan">Der Kopfplan</param>
        /// <param name="plaene">Liste der Beschnittpläne</param>
        private static void KopfPlanzuHauptplaenen(IPlan initplan, ref IPlaene plaene, bool first)
        {
            // All further changes go to this copy, so the caller's plan keeps its original
            // dimensions and trims.
            KopfPlan p = new KopfPlan(initplan);

            if (_robotFeedStatus)
            {
                // With robot feed, the left length trim is cut off as its own plan first. Example:
                // Breite 2070 and BesLaengeLinks 20 give one cut at 2050; the cross head length,
                // the main plan width and the copy's width are then all reduced by 20, and the
                // trim is cleared so the main plan does not trim it again.
                if (p.Plattendaten.BesLaengeLinks > 0) // rest link abschneiden
                {
                    KopfPlan kp = new KopfPlan(p);
                    kp.SchnittList = new List<ISchnitt>();
                    kp.SchnittList.Add(new Schnitt(p.Plattendaten.Breite - p.Plattendaten.BesLaengeLinks, null, true));
                    plaene.AddPlan(kp);
                    p.Querkopf.Plattendaten.Laenge -= p.Plattendaten.BesLaengeLinks;
                    p.Hauptplan.Plattendaten.Breite -= p.Plattendaten.BesLaengeLinks;
                    p.Plattendaten.Breite -= p.Plattendaten.BesLaengeLinks;
                    p.Plattendaten.BesLaengeLinks = 0;

                }
            }

            bool cutremaining = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", value => cutremaining = value));

            // False processes the main part before the cross head strips; true processes it after
            // them.
            bool headPlanProcessingOrder = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetOrderOfCrossheadProcessing", value => headPlanProcessingOrder = value));

            //Hauptplankonstrucktion
            //Hauptpläne erstellen mit Rückschnitt des Kopfs und Übernahme der Beschriftungen
            Plan Hautplan_haupt = new HauptPlan(p.Hauptplan);
            // The main plan keeps the head plan's GUID, and its width trims take over the head
            // plan's left and right length trims, which are then cleared on the main plan.
            Hautplan_haupt.PlanGuid = p.PlanGuid;
            Hautplan_haupt.Plattendaten.BesBreiteUnten = p.Plattendaten.BesLaengeLinks;
            Hautplan_haupt.Plattendaten.BesBreiteOben = p.Plattendaten.BesLaengeRechts;
            Hautplan_haupt.Plattendaten.BesLaengeRechts = 0;
            Hautplan_haupt.Plattendaten.BesLaengeLinks = 0;

            // This copy only carries the cuts for the head part; its first cut separates the head
            // from the main part at Laenge minus the lower width trim.
            Plan Hauptplan_kopf = new KopfPlan(p); // für die berechnung der schnitte
            Hauptplan_kopf.SchnittList = new List<ISchnitt>();
            double measure = 0;
            measure = Hauptplan_kopf.Plattendaten.Laenge - Hauptplan_kopf.Plattendaten.BesBreiteUnten;
            // The cross head is converted without the cross flag; its strips drive the per-strip
            // loop below.
            HauptPlan querkopfHauptplan = (HauptPlan)KopfzuHauptplan(Hauptplan_kopf.Querkopf, false);
            Hauptplan_kopf.SchnittList.Add(new Schnitt(measure, null, true));

            //Sonderlocke für den Senkrechtschnitt Querkopf
            p.Querkopf.Countdepth = 2;
            // When the cross head has strips, the normal cut list with the remaining piece at the
            // front is computed for it, shifted by the main plan length through headPlanOffset,
            // and replaces the single cut above.
            if (p.Querkopf.StreifenList!=null && p.Querkopf.StreifenList.Count > 0)
            {
                Hauptplan_kopf.SchnittList = Schnittliste(p.Querkopf, false, true,true,Hautplan_haupt.Plattendaten.Laenge);
            }
            //immer versatzschnitt zuerst
            Hauptplan_kopf.SchnittList[0].Mass = Hauptplan_kopf.Plattendaten.Laenge - Hauptplan_kopf.Plattendaten.BesBreiteUnten;

            //Reststreifen am Schluß wenn gefordert
            Hautplan_haupt.Plattendaten.Laenge = Hautplan_haupt.Plattendaten.Laenge - p.Plattendaten.BesBreiteOben - p.Plattendaten.BesBreiteUnten;
            // An upper width trim adds a closing cut at the trimmed main length, so that trim
            // falls off last.
            if (p.Plattendaten.BesBreiteOben > 0)
            {
                Hauptplan_kopf.SchnittList.Add(new Schnitt(Hautplan_haupt.Plattendaten.Laenge));
            }

            // The head cut plan turns the plate at the start and back at the end, and the
            // turntable gets the main plan's dimensions; PlatteGUZSDrehen swaps length, width and
            // coordinates before the plan is added.
            Hautplan_haupt.First = true;
            Hauptplan_kopf.First = true;
            Hauptplan_kopf.TurnTableSettings = new TurnTable();
            Hauptplan_kopf.TurnTableSettings.TurnAtBeginning = true;
            Hauptplan_kopf.TurnTableSettings.TurnBackAtEnd = true;
            Hauptplan_kopf.TurnTableSettings.PlateLengthForTurnTable = Hautplan_haupt.Plattendaten.Laenge;
            Hauptplan_kopf.TurnTableSettings.PlateWidthForTurnTable = Hautplan_haupt.Plattendaten.Breite;
            plaene.AddPlan(PlatteGUZSDrehen(Hauptplan_kopf));

            // True only for the first cross head strip; it is passed as bUebermass, which lets
            // SpannungsfreizuPlan widen that strip's plan by a small leftover.
            bool f = true;
            int count = 0;

            if (!headPlanProcessingOrder)
            {
                // The tension-free flag comes from the first strip of the main plan, so that plan
                // must have at least one strip here.
                BuildingWorkflow(Hautplan_haupt, ref plaene, (Hautplan_haupt.StreifenList[0].Streifendaten.Freischnittbreite > 0));
            }
            // Marks where the cross head plans begin, so the loop after the strips can clear their
            // First flags.
            count = plaene.PlanList.Count;

            //Schleife für die Hautpläne des Restes der am Querkopf liegt
            if (querkopfHauptplan.StreifenList != null)
                foreach (IStreifen s in querkopfHauptplan.StreifenList)
                {
                    // Textures of the cross head parts swap oben and unten before they are copied
                    // into the component list, matching the rotation of the head; parts with
                    // TextureType.no stay unchanged.
                    List<IRechteck> comp = new List<IRechteck>();
                    foreach (IRechteck x in s.BauteilList)
                    {
                        if (x.Texture != TextureType.no)
                        {
                            if (x.Texture == TextureType.oben)
                                x.Texture = TextureType.unten;
                            else
                                x.Texture = TextureType.oben;
                        }
                        comp.Add(x);
                    }

                    //streifen verschleißt direkt als Hauptplan
                    if (s.Streifendaten.Freischnittbreite == 0 && !isFinished(s.BauteilList[0], s, querkopfHauptplan.Plattendaten))
                        BuildingWorkflow(StreifenzuPlan(s, Hauptplan_kopf.Querkopf.Plattendaten, 1, Hauptplan_kopf.Components, comp, Hauptplan_kopf.PlanGuid) as Plan, ref plaene, s.Streifendaten.Freischnittbreite > 0,true);

                    //Auseinanderschneiden der rects
                    else if ((!isFinished(s.BauteilList[0], s, querkopfHauptplan.Plattendaten)))
                        BuildingWorkflow(SpannungsfreizuPlan(s, Hauptplan_kopf.Querkopf.Plattendaten, Hauptplan_kopf.Components, comp, Hauptplan_kopf.PlanGuid, Hauptplan_kopf.Querkopf, f) as Plan, ref plaene, false, true);
                    f = false;
                }
            // Only the main plan and the head cut plan keep First; every plan added for the cross
            // head strips is cleared.
            while (count < plaene.PlanList.Count)
            {
                plaene.PlanList[count].First = false;
                count++;
            }

            if (headPlanProcessingOrder)
            {
                BuildingWorkflow(Hautplan_haupt, ref plaene, (Hautplan_haupt.StreifenList[0].Streifendaten.Freischnittbreite > 0));
            }

        }

        /// <summary>
        /// Umwandlung eines Kopfplans in zwei Hauptpläne mit senkrechtem Schnitt
        /// </summary>
        /// <param name="initplan">Der Kopfplan</param>
        /// <param name="plaene">Liste der Beschnittpläne</param>
        private static void KopfPlanzuHauptplaenenmitTrennschnitt(IPlan plan, ref IPlaene plaene, bool first)
        {
            // These flags record whether the main part or the cross part has any strip with
            // free-cut width; each is passed on as the tension-free argument of its own
            // BuildingWorkflow call.
            bool Mittelschnittfreistreifen = false; //wegen korrekter querbetrachtung von freistreifen und normalstreifen im mittelschnitt
            bool Mittelquerschnittfreistreifen = false;
            bool cutremaining = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", value => cutremaining = value));
            bool headPlanProcessingOrder = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetOrderOfCrossheadProcessing", value => headPlanProcessingOrder = value));

            //Hauptplankonstrucktion
            //Hauptpläne erstellen mit Rückschnitt des Kopfs und Übernahme der Beschriftungen
            Plan Hauptplan_haupt = new HauptPlan(plan.Hauptplan);
            Hauptplan_haupt.PlanGuid = plan.PlanGuid;
            Hauptplan_haupt.Plattendaten = new MA200(plan.Plattendaten);
            Hauptplan_haupt.Plattendaten.BesBreiteUnten = plan.Plattendaten.BesLaengeLinks;
            Hauptplan_haupt.Plattendaten.BesBreiteOben = plan.Plattendaten.BesLaengeRechts;
            Hauptplan_haupt.Plattendaten.BesLaengeRechts = 0;
            Hauptplan_haupt.Plattendaten.BesLaengeLinks = plan.Plattendaten.BesBreiteOben;
            Hauptplan_haupt.Plattendaten.Laenge -= plan.Trennschnitt.Mass + plan.Plattendaten.Saegeblattbreite;
            KopfPlan kopfplan = new KopfPlan(plan);
            kopfplan.SchnittList = new List<ISchnitt>();
            // The head cut uses the static blade width; with 2800, 600 and 4.4 it lies at 2195.6,
            // the same as the main plan length when both blade widths agree.
            double measure = kopfplan.Plattendaten.Laenge - kopfplan.Trennschnitt.Mass - _sawbladewidth;
            kopfplan.SchnittList.Add(new Schnitt { Mass = measure });
            Plan Plan_quer;
            // A longitudinal head takes precedence over a cross head. The cross part keeps the
            // plate width and gets the length left over after the main plan, e.g. 2800 − 2195.6 =
            // 604.4.
            if (plan.Laengskopf != null && plan.Laengskopf.StreifenList != null)
            {
                Plan_quer = KopfzuHauptplan(plan.Laengskopf, false);
                Plan_quer.Plattendaten = new MA200(plan.Plattendaten);
                Plan_quer.Plattendaten.Laenge -= Hauptplan_haupt.Plattendaten.Laenge;
            }
            else if (plan.Querkopf != null && plan.Querkopf.StreifenList != null)
            {
                Plan_quer = KopfzuHauptplan(plan.Querkopf, false);
                Plan_quer.Plattendaten = new MA200(plan.Plattendaten);
                Plan_quer.Plattendaten.Laenge -= Hauptplan_haupt.Plattendaten.Laenge;
                // Only a cross head is rotated: its length and width are exchanged and its part
                // textures swap oben and unten, as in the other head conversion.
                double a = Plan_quer.Plattendaten.Breite;
                Plan_quer.Plattendaten.Breite = Plan_quer.Plattendaten.Laenge;
                Plan_quer.Plattendaten.Laenge = a;

                foreach (IStreifen st in Plan_quer.StreifenList)
                    foreach (IRechteck r in st.BauteilList)
                    {
                        if (r.Texture != TextureType.no)
                        {
                            if (r.Texture == TextureType.oben)
                                r.Texture = TextureType.unten;
                            else
                                r.Texture = TextureType.oben;
                        }
                    }
            }
            else
            {
                // With no head strips, an empty Laengskopf stands in; the checks below skip it
                // because it has no strips.
                Plan_quer = new Laengskopf();
            }

            if (Hauptplan_haupt.StreifenList.Any(st => st.Streifendaten.Freischnittbreite > 0))
                Mittelschnittfreistreifen = true;

            if (Plan_quer.StreifenList != null && Plan_quer.StreifenList.Any())
            {
                if (Plan_quer.StreifenList.Any(st => st.Streifendaten.Freischnittbreite > 0))
                {
                    Mittelquerschnittfreistreifen = true;
                }
            }

            // Both plans start a new sequence; the head cut plan turns the plate at the start and
            // back at the end, using the main plan's trimmed dimensions.
            Hauptplan_haupt.First = true;
            kopfplan.First = true;
            kopfplan.TurnTableSettings = new TurnTable();
            kopfplan.TurnTableSettings.TurnAtBeginning = true;
            kopfplan.TurnTableSettings.TurnBackAtEnd = true;
            kopfplan.TurnTableSettings.PlateLengthForTurnTable = Hauptplan_haupt.Plattendaten.Laenge;
            kopfplan.TurnTableSettings.PlateWidthForTurnTable = Hauptplan_haupt.Plattendaten.Breite;
            plaene.AddPlan(PlatteGUZSDrehen(kopfplan));

            // Depth 2 makes both plans count as top-level plans in the recursion and in
            // Schnittliste's finished-part checks.
            Hauptplan_haupt.Countdepth = 2;
            kopfplan.Countdepth = 2;
            // The order setting decides whether the main part or the cross part is processed
            // first; the cross part is skipped when it has no strips.
            if (!headPlanProcessingOrder)
            {
                BuildingWorkflow(Hauptplan_haupt, ref plaene, Mittelschnittfreistreifen);
                if (Plan_quer.StreifenList != null && Plan_quer.StreifenList.Any())
                    BuildingWorkflow(Plan_quer, ref plaene, Mittelquerschnittfreistreifen);
            }
            else
            {
                if (Plan_quer.StreifenList != null && Plan_quer.StreifenList.Any())
                    BuildingWorkflow(Plan_quer, ref plaene, Mittelquerschnittfreistreifen);
                BuildingWorkflow(Hauptplan_haupt, ref plaene, Mittelschnittfreistreifen);
            }
        }

        /// <summary>
        /// Umwandlung eines KopfPlans in einen Hauptplan
        /// </summary>
        /// <param name="plan">Der einzuwandelnde Plan</param>
        public static HauptPlan KopfzuHauptplan(IPlan plan, bool _isQuer = false)
        {
            // The new plan turns at the beginning but does not turn back; this relies on the
            // HauptPlan constructor creating TurnTableSettings.
            HauptPlan Hauptplan = new HauptPlan();
            Hauptplan.TurnTableSettings.TurnAtBeginning = true;
            Hauptplan.TurnTableSettings.TurnBackAtEnd = false;

            // For a plan without strips, the returned plan has no copied plate data or GUID.
            if (plan.StreifenList == null || plan.StreifenList.Count == 0) return Hauptplan;

            //einzelschnitte wandeln
            foreach (IStreifen alt in plan.StreifenList)
            {
                // Textures are copied index by index from the old strip, so the converted strip
                // needs no more parts than the old one, in the same order.
                HauptplanStreifen neu = new HauptplanStreifen(alt, _isQuer);
                for (int i = 0; i < neu.BauteilList.Count; i++)
                    neu.BauteilList[i].Texture = alt.BauteilList[i].Texture;
                Hauptplan.AddStreifen(neu);
            }

            // The plate data is copied into a new MA200, so later trimming of the result does not
            // change the source plan's plate.
            Hauptplan.Plattendaten = new MA200(plan.Plattendaten);
            Hauptplan.PlanGuid = plan.PlanGuid;
            return Hauptplan;
        }

        /// <summary>
        /// Tauscht Laenge und Breite bei einem Plan mit Koordinaten, L-Masse sowie Texturzuweisung
        /// </summary>
        /// <param name="plan">Der bearbeitete Plan</param>
        /// <returns>Der bearbeitete Plan</returns>
        public static Plan PlatteGUZSDrehen(Plan plan)
        {
            // The plan is changed in place and the same object is returned. Plate Laenge and
            // Breite are exchanged, e.g. 2800 × 2070 becomes 2070 × 2800.
            double t = plan.Plattendaten.Breite;
            double t1 = plan.Plattendaten.Laenge;

            plan.Plattendaten.Breite = t1;
            plan.Plattendaten.Laenge = t;

            // In each part of the main, longitudinal and cross head, X and Y are exchanged, as are
            // Laenge and Breite, and oben/unten textures flip. Example: a part at X 100, Y 0, 500
            // × 300 moves to X 0, Y 100, 300 × 500.
            if (plan.Hauptplan.StreifenList != null)
            {
                foreach (IStreifen st in plan.Hauptplan.StreifenList)
                    foreach (IRechteck r in st.BauteilList)
                    {
                        double t3 = r.X;
                        double t4 = r.Y;
                        double t5 = r.Laenge;
                        double t6 = r.Breite;

                        r.X = t4;
                        r.Y = t3;
                        r.Laenge = t6;
                        r.Breite = t5;

                        if (r.Texture != TextureType.no)
                        {
                            if (r.Texture == TextureType.oben)
                                r.Texture = TextureType.unten;
                            else
                                r.Texture = TextureType.oben;
                        }
                    }
            }

            // Laengskopf and Querkopf are dereferenced without a null check, so both must exist on
            // the plan passed in.
            if (plan.Laengskopf.StreifenList != null)
            {
                foreach (IStreifen st in plan.Laengskopf.StreifenList)
                    foreach (IRechteck r in st.BauteilList)
                    {
                        double t3 = r.X;
                        double t4 = r.Y;
                        double t5 = r.Laenge;
                        double t6 = r.Breite;

                        r.X = t4;
                        r.Y = t3;
                        r.Laenge = t6;
                        r.Breite = t5;

                        if (r.Texture != TextureType.no)
                        {
                            if (r.Texture == TextureType.oben)
                                r.Texture = TextureType.unten;
                            else
                                r.Texture = TextureType.oben;
                        }
                    }
            }

            if (plan.Querkopf.StreifenList != null)
            {
                foreach (IStreifen st in plan.Querkopf.StreifenList)
                    foreach (IRechteck r in st.BauteilList)
                    {
                        double t3 = r.X;
                        double t4 = r.Y;
                        double t5 = r.Laenge;
                        double t6 = r.Breite;

                        r.X = t4;
                        r.Y = t3;
                        r.Laenge = t6;
                        r.Breite = t5;

                        if (r.Texture != TextureType.no)
                        {
                            if (r.Texture == TextureType.oben)
                                r.Texture = TextureType.unten;
                            else
                                r.Texture = TextureType.oben;
                        }
                    }
            }
            return plan;
        }

        /// <summary>
        /// Prozesskette der Bearbeitung rekursiv und bei EcoCut
        /// </summary>
        /// <param name="plan">Aktueller Plan der bearbeitet wird</param>
        public static void RekursionList(IPlan plan, ref IPlaene plaene, bool first, bool restVH)
        {
            // When the automatic turntable is off, the turn-back path below is never taken, even
            // if the plan asks for it.
            bool turnTableEnabled = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetAutomaticTurnTableStatus", value => turnTableEnabled = value));

            // The plan is added before its strips, with depth reduced by one. The added HauptPlan
            // shares the plan's lists and plate object, and only the turntable settings are
            // copied.
            if (plan.StreifenList != null && plan.StreifenList.Count > 0)
            {
                plan.Countdepth = plan.Countdepth - 1;
                plaene.AddPlan(new HauptPlan
                {
                    ComponentIDs = plan.ComponentIDs,
                    Plattendaten = plan.Plattendaten,
                    SchnittList = plan.SchnittList,
                    StreifenList = plan.StreifenList,
                    First = first,
                    Components = plan.Components,
                    Rects = plan.Rects,
                    PlanGuid = plan.PlanGuid,
                    AfterCutMeasure = plan.AfterCutMeasure,
                    PlanIsTensionfree = plan.PlanIsTensionfree,
                    TurnTableSettings = plan.TurnTableSettings != null ? new TurnTable(plan.TurnTableSettings) : new TurnTable()
                });
            }

            // A plan without a strip list ends the recursion here; a plan with an empty list was
            // not added above and has no strips to visit.
            if (plan.StreifenList == null) return;
            //Rekursionsaufruf für die rechtsliegenden Streifen
            if (plan.TurnTableSettings.TurnBackAtEnd & turnTableEnabled)
            {
                //noch ein Restschnitt mehr
                bool firstStripe = false;
                bool last = false;

                // This local shadows the static field and holds the freshly queried setting for
                // this call.
                bool _tensionfreeImmersion = false;
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetTensionfreeType", value => _tensionfreeImmersion = value));
                bool istFreischnitt = false;
                foreach (IStreifen st in plan.StreifenList)
                {
                    if (st.Streifendaten.Freischnittbreite > 0)
                    {
                        istFreischnitt = true;
                        break;
                    }

                }
                //erste RestScheiben heraussnehmen
                if (_tensionfreeImmersion && plan.Countdepth == 1 && istFreischnitt)
                {
                    plaene.AddPlan(new HauptPlan(SpannungsfreimitEintauchen(null, plan.Plattendaten, plan.Components, null, plan.PlanGuid, plan, false, restVH)));
                }

                // For the last strip, with restVH false firstStripe is always true, and last is
                // true only when it is the only strip; with restVH true it is the reverse.
                int ind = plan.StreifenList.Count - 1;
                if (restVH && ind == 0) firstStripe = true;
                else if (!restVH && ind == plan.StreifenList.Count - 1) firstStripe = true;
                else firstStripe = false;

                if (!restVH && ind == 0) last = true;
                else if (restVH && ind == plan.StreifenList.Count - 1) last = true;
                else last = false;

                IStreifen s = plan.StreifenList[ind];
                List<IRechteck> comp = new List<IRechteck>();
                foreach (IRechteck r in s.BauteilList)
                {
                    comp.Add(r);
                }

                // A strip gets its own plan only when it holds several parts, Bedingung holds, or
                // it has free-cut width while immersion is off; a lone part that fills the strip
                // needs no further cut.
                if (s.BauteilList.Count > 1 || Bedingung(s, plan) || (s.Streifendaten.Freischnittbreite > 0 && !_tensionfreeImmersion))
                {
                    // With immersion on, free-cut strips are handled like plain strips, since the
                    // immersion plan already separated them.
                    if ((s.Streifendaten.Freischnittbreite == 0) || _tensionfreeImmersion)
                        BackRekursionList(StreifenzuPlan(s, plan.Plattendaten, plan.Countdepth, plan.Components, comp, plan.PlanGuid), ref plaene, false, restVH);
                    else
                        BackRekursionList(SpannungsfreizuPlan(s, plan.Plattendaten, plan.Components, comp, plan.PlanGuid, plan, firstStripe, last), ref plaene, false, restVH);
                }
                firstStripe = true;
                // The last strip was handled above, so the loop stops one short; firstStripe is
                // true only for index 0.
                for (int i = 0; i < plan.StreifenList.Count - 1; i++)
                {
                    if (plan.StreifenList.Count <= 1) break;
                    s = plan.StreifenList[i];

                    comp = new List<IRechteck>();
                    foreach (IRechteck r in s.BauteilList)
                    {
                        comp.Add(r);
                    }

                    // Here free-cut strips always go through SpannungsfreizuPlan, also when
                    // immersion is on.
                    if (s.BauteilList.Count > 1 || Bedingung(s, plan) || (s.Streifendaten.Freischnittbreite > 0))
                    {
                        if (s.Streifendaten.Freischnittbreite == 0)
                            BackRekursionList(StreifenzuPlan(s, plan.Plattendaten, plan.Countdepth, plan.Components, comp, plan.PlanGuid), ref plaene, false, restVH);
                        else
                            BackRekursionList(SpannungsfreizuPlan(s, plan.Plattendaten, plan.Components, comp, plan.PlanGuid, plan, firstStripe, false), ref plaene, false, restVH);
                    }
                    firstStripe = false;
                }
            }

            else if (!(plan.TurnTableSettings.TurnBackAtEnd & turnTableEnabled))
            {
                // Without turn-back, strips are taken front to back and only the first one is
                // flagged as firstStripe.
                bool firstStripe = true;
                for (int i = 0; i < plan.StreifenList.Count; i++)
                {
                    IStreifen s = plan.StreifenList[i];

                    List<IRechteck> comp = new List<IRechteck>();
                    foreach (IRechteck r in s.BauteilList)
                    {
                        comp.Add(r);
                    }
                    if (s.BauteilList.Count > 1 || Bedingung(s, plan) || s.Streifendaten.Freischnittbreite > 0)
                    {
                        if (s.Streifendaten.Freischnittbreite == 0)
                            BackRekursionList(StreifenzuPlan(s, plan.Plattendaten, plan.Countdepth, plan.Components, comp, plan.PlanGuid), ref plaene, false, restVH);
                        else
                            BackRekursionList(SpannungsfreizuPlan(s, plan.Plattendaten, plan.Components, comp, plan.PlanGuid, plan, firstStripe, false), ref plaene, false, restVH);
                    }
                    firstStripe = false;
                }
            }
        }

        /// <summary>
        /// Prozesskette der Bearbeitung rekursiv rückwärts
        /// </summary>
        /// <param name="plan">Aktueller Plan der bearbeitet wird</param>
        public static void BackRekursionList(IPlan plan, ref IPlaene plaene, bool first, bool restVH)
        {
            // Same add-then-recurse step as RekursionList. The depth drop is what later makes
            // Bedingung and the finished-part checks behave differently on deeper plans.
            if (plan.StreifenList != null && plan.StreifenList.Count > 0)
            {
                plan.Countdepth = plan.Countdepth - 1;

                plaene.AddPlan(new HauptPlan
                {
                    ComponentIDs = plan.ComponentIDs,
                    Plattendaten = plan.Plattendaten,
                    SchnittList = plan.SchnittList,
                    StreifenList = plan.StreifenList,
                    First = first,
                    Components = plan.Components,
                    Rects = plan.Rects,
                    PlanGuid = plan.PlanGuid,
                    AfterCutMeasure = plan.AfterCutMeasure,
                    PlanIsTensionfree = plan.PlanIsTensionfree,
                    TurnTableSettings = plan.TurnTableSettings != null ? new TurnTable(plan.TurnTableSettings) : new TurnTable()
                });


            }

            // The setting is queried fresh into a local that hides the static field.
            if (plan.StreifenList == null) return;
            bool first2 = false;
            bool last = false;
            bool _tensionfreeImmersion = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetTensionfreeType", value => _tensionfreeImmersion = value));
            bool istFreischnitt = false;
            foreach (IStreifen st in plan.StreifenList)
            {
                if (st.Streifendaten.Freischnittbreite > 0)
                {
                    istFreischnitt = true;
                    break;
                }

            }
            //erste RestScheiben heraussnehmen
            if (_tensionfreeImmersion && plan.Countdepth == 1 && istFreischnitt)
            {
                plaene.AddPlan(new HauptPlan(SpannungsfreimitEintauchen(null, plan.Plattendaten, plan.Components, null, plan.PlanGuid, plan, false, restVH)));
            }

            // Strips are visited from last to first. With restVH true, first2 marks index 0 and
            // last marks the final index; with restVH false the roles swap. Example with three
            // strips and restVH false: i = 2 is first2, i = 0 is last.
            for (int i = plan.StreifenList.Count - 1; i >= 0; i--)
            {
                if (restVH && i == 0) first2 = true;
                else if (!restVH && i == plan.StreifenList.Count - 1) first2 = true;
                else first2 = false;

                if (!restVH && i == 0) last = true;
                else if (restVH && i == plan.StreifenList.Count - 1) last = true;
                else last = false;

                IStreifen s = plan.StreifenList[i];

                List<IRechteck> comp = new List<IRechteck>();
                foreach (IRechteck r in s.BauteilList)
                {
                    comp.Add(r);
                }
                // The selection rule matches RekursionList's turn-back path: several parts,
                // Bedingung, or free-cut width without immersion.
                if (s.BauteilList.Count > 1 || Bedingung(s, plan) || (s.Streifendaten.Freischnittbreite > 0 && !_tensionfreeImmersion))
                {
                    if (s.Streifendaten.Freischnittbreite == 0 || _tensionfreeImmersion)
                        BackRekursionList(StreifenzuPlan(s, plan.Plattendaten, plan.Countdepth, plan.Components, comp, plan.PlanGuid), ref plaene, false, restVH);
                    else
                        BackRekursionList(SpannungsfreizuPlan(s, plan.Plattendaten, plan.Components, comp, plan.PlanGuid, plan, first2, last), ref plaene, false, restVH);
                }
            }
        }

        public static IPlan SpannungsfreimitEintauchen(IStreifen st, IPlatte pp, IDictionary<int, IBauteil> comp, IList<IRechteck> rects, Guid g, IPlan pl, bool bUebermass = false, bool trim = false)
        {
            bool restVorneHinten = false;
            // Only restVorneHinten affects the result; it decides where the first cut is measured
            // from.
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", value => restVorneHinten = value));

            double maxRestSpannungsfrei = 0;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetMaxRestTensionfree", value => maxRestSpannungsfrei = value));

            //neuen Hauptplan erstellen
            Plan plan = new HauptPlan();
            if (pl is HauptPlan)
                plan = new HauptPlan(pl);
            plan.Countdepth = 2;
            plan.Freischnitt = false;
            plan.SchnittList = new List<ISchnitt>();

            // With the remaining piece at the front, the first cut covers the lower trim and every
            // strip with its free width, minus one blade and the last free width. Example: trim
            // 10, blade 4, strips (300, 8) and (400, 8) give 10 − 4 + 312 + 412 − 8 = 722.
            if (restVorneHinten)
            {
                double measure1 = 0;

                measure1 += plan.Plattendaten.BesBreiteUnten - _sawbladewidth;
                foreach (IStreifen str in plan.StreifenList)
                {
                    measure1 += str.Streifendaten.Streifenbreite + str.Streifendaten.Freischnittbreite + _sawbladewidth;
                }
                measure1 -= plan.StreifenList.Last().Streifendaten.Freischnittbreite;
                plan.SchnittList.Add(new Schnitt(measure1, null, false));
            }
            else
            {
                // Otherwise the first cut only removes the lower width trim, e.g. 2070 − 10 =
                // 2060.
                double measure1 = plan.Plattendaten.Breite - plan.Plattendaten.BesBreiteUnten;
                plan.SchnittList.Add(new Schnitt(measure1, null, false));
            }

            //Aufteilen der Restscheibe in einzelne Teile
            foreach (IStreifen streifen in plan.StreifenList)
            {

                // A single part that spans the plate length, or an MA319, is credited to its
                // strip, so the strip cut below carries that part's IDs and GUIDs; these are
                // appended to the strip's own lists.
                if (streifen.BauteilList.Count == 1)
                {
                    if ((Math.Abs(streifen.BauteilList[0].Laenge - plan.Plattendaten.Laenge) < 0.1) || streifen.BauteilList[0] is MA319)
                    {
                        foreach (Guid guid in streifen.BauteilList[0].guid)
                        {
                            if (streifen.GuidList == null)
                                streifen.GuidList = new List<Guid>();
                            streifen.GuidList.Add(guid);
                        }
                        foreach (KeyValuePair<int, int> id in (Dictionary<int, int>)streifen.BauteilList[0].IdList)
                        {
                            if (streifen.IdList == null)
                                streifen.IdList = new Dict();
                            streifen.IdList.Add(id);
                        }
                    }
                }
                // Each strip contributes its width cut, carrying IDs, followed by a cut through
                // its free width less one blade. With the example above the list becomes 722, 300,
                // 4, 400 once the trailing 4 is removed.
                Schnitt schnit1 = new Schnitt(streifen.Streifendaten.Streifenbreite);
                if (streifen.GuidList != null && streifen.GuidList.Any())
                    schnit1.GuidList = new List<Guid>(streifen.GuidList);
                if (streifen.IdList != null && streifen.IdList.Any())
                    schnit1.IdList = new Dict(streifen.IdList);
                plan.SchnittList.Add(schnit1);
                plan.SchnittList.Add(new Schnitt(streifen.Streifendaten.Freischnittbreite - _sawbladewidth));
            }
            plan.SchnittList.Remove(plan.SchnittList.Last());

            // The trims are taken from the plate data passed in, not from the copied plan.
            plan.Plattendaten.BesLaengeLinks = pp.BesLaengeLinks;
            plan.Plattendaten.BesBreiteOben = pp.BesBreiteOben;
            plan.Plattendaten.BesLaengeRechts = pp.BesLaengeRechts;
            plan.Plattendaten.BesBreiteUnten = pp.BesBreiteUnten;
            return plan;
        }

        /// <summary>
        /// Umwandlung eines spannungsfreien MA310/MA610 in einen Hauptplan
        /// </summary>
        /// <param name="st">Der einzuwandelnde Streifen</param>
        /// <param name="pp">Die spezifikationsdaten des Holzwerkstoffs</param>
        public static IPlan SpannungsfreizuPlan(IStreifen st, IPlatte pp, IDictionary<int, IBauteil> comp, IList<IRechteck> rects, Guid g, IPlan pl, bool bUebermass = false, bool trim = false)
        {
            bool restVorneHinten = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", value => restVorneHinten = value));

            double maxRestSpannungsfrei = 0;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetMaxRestTensionfree", value => maxRestSpannungsfrei = value));

            //neuen Hauptplan erstellen
            Plan plan = new HauptPlan();
            // The result is always a depth-2 tension-free plan with a single strip; its length is
            // the source plate's length.
            plan.PlanIsTensionfree = true;
            plan.PlanGuid = g;
            plan.Countdepth = 2;
            plan.Plattendaten.Laenge = pp.Laenge;

            // t is the plate width left over after all strips, each with free width and blade.
            // Example: width 2070 and three strips (600, 10) with blade 4 leave 2070 − 3 × 614 =
            // 228.
            double t = pl.Plattendaten.Breite;
            double t1 = st.Streifendaten.Streifenbreite + st.Streifendaten.Freischnittbreite + _sawbladewidth;

            //Breitenzuweisung
            foreach (IStreifen io in pl.StreifenList)
                t -= io.Streifendaten.Streifenbreite + io.Streifendaten.Freischnittbreite + _sawbladewidth;

            // The edge strip on the rest side gets half its free width back and loses the lower
            // trim, e.g. 228 + 5 − 10 = 223. These branches compare strips by reference, so st
            // must be an element of pl's strip list.
            if (st == pl.StreifenList.Last() && restVorneHinten)
            {
                t += pl.StreifenList.Last().Streifendaten.Freischnittbreite / 2;
                t -= pl.Plattendaten.BesBreiteUnten;
                plan.Plattendaten.BesBreiteUnten = pl.Plattendaten.BesBreiteUnten;
            }
            else if (st == pl.StreifenList.First())
            {
                t += pl.StreifenList[0].Streifendaten.Freischnittbreite / 2;
                t -= pl.Plattendaten.BesBreiteUnten;
            }
            // For the flagged strip, a leftover below the positive maximum is absorbed into its
            // plan. Example with maxRest 300: 228 + 5 + 4 − 10 + 610 = 837 becomes the plan width.
            if (bUebermass && t < maxRestSpannungsfrei && maxRestSpannungsfrei > 0 && restVorneHinten == false)
            {
                plan.Plattendaten.Breite = pl.Plattendaten.Breite;
                foreach (IStreifen io in pl.StreifenList)
                    plan.Plattendaten.Breite -= io.Streifendaten.Streifenbreite + io.Streifendaten.Freischnittbreite + _sawbladewidth;

                plan.Plattendaten.Breite += pl.StreifenList.Last().Streifendaten.Freischnittbreite / 2 + _sawbladewidth;
                plan.Plattendaten.Breite -= pl.Plattendaten.BesBreiteUnten;
                plan.Plattendaten.Breite += st.Streifendaten.Streifenbreite + st.Streifendaten.Freischnittbreite;
            }
            else if (bUebermass && t < maxRestSpannungsfrei && maxRestSpannungsfrei > 0 && restVorneHinten == true)
            {
                t = pl.Plattendaten.Breite;
                foreach (IStreifen io in pl.StreifenList)
                    t -= io.Streifendaten.Streifenbreite + io.Streifendaten.Freischnittbreite + _sawbladewidth;

                t += pl.StreifenList.Last().Streifendaten.Freischnittbreite / 2 + _sawbladewidth;
                t -= pl.Plattendaten.BesBreiteUnten;
                t += pl.StreifenList.First().Streifendaten.Streifenbreite + pl.StreifenList.First().Streifendaten.Freischnittbreite;
                plan.Plattendaten.Breite = t;
            }
            else if (trim)
            {
                plan.Plattendaten.Breite = st.Streifendaten.Streifenbreite + st.Streifendaten.Freischnittbreite / 2 + pl.Plattendaten.BesBreiteUnten;
                plan.Plattendaten.BesBreiteUnten = pl.Plattendaten.BesBreiteUnten;
            }
            else
            {
                plan.Plattendaten.Breite = st.Streifendaten.Streifenbreite + st.Streifendaten.Freischnittbreite;
            }


            // All four trims are copied from pp after the width is chosen, so they replace the
            // lower trim set in the branches above.
            plan.Plattendaten.Dicke = pp.Dicke;
            plan.Plattendaten.BesLaengeLinks = pp.BesLaengeLinks;
            plan.Plattendaten.BesBreiteOben = pp.BesBreiteOben;
            plan.Plattendaten.BesLaengeRechts = pp.BesLaengeRechts;
            plan.Plattendaten.BesBreiteUnten = pp.BesBreiteUnten;
            plan.Plattendaten.Saegeblattbreite = pp.Saegeblattbreite;

            //Komponenten
            plan.Components = comp;
            // The rectangle list is copied into a new list, so it must not be null; the component
            // dictionary is shared as given.
            plan.Rects = new List<IRechteck>(rects);
            plan.Freischnitt = true;

            plan.StreifenList = new List<IStreifen>();
            // The plan holds one strip of the same width, reusing the source strip's GUIDs, parts
            // and IDs.
            plan.StreifenList.Add(new HauptplanStreifen(new MA300(st.Streifendaten.Streifenbreite, 0), st.GuidList, st.BauteilList, st.IdList));

            //Schnittliste erzeugen
            plan.SchnittList = new List<ISchnitt>();
            // A single part that spans the plate length, or an MA319, credits its IDs and GUIDs to
            // the strip before the cuts copy them.
            if (st.BauteilList.Count == 1)
            {
                if ((Math.Abs(st.BauteilList[0].Laenge - pp.Laenge) < 0.1) || st.BauteilList[0] is MA319)
                {
                    foreach (Guid guid in st.BauteilList[0].guid)
                    {
                        if (st.GuidList == null)
                            st.GuidList = new List<Guid>();
                        st.GuidList.Add(guid);
                    }
                    foreach (KeyValuePair<int, int> id in (Dictionary<int, int>)st.BauteilList[0].IdList)
                    {
                        if (st.IdList == null)
                            st.IdList = new Dict();
                        st.IdList.Add(id);
                    }
                }
            }

            // The first cut frees the strip from its free-cut margin. Example with strip 600, free
            // 10, lower trim 10: rest-at-front with trim gives 610, rest-at-front alone 605, trim
            // alone 615 − 10 = 605, and the plain case 610 − 5 = 605.
            Schnitt r;
            if (restVorneHinten && trim)
                r = new Schnitt { Mass = st.Streifendaten.Streifenbreite + plan.Plattendaten.BesBreiteUnten };
            else if (restVorneHinten)
                r = new Schnitt { Mass = st.Streifendaten.Streifenbreite + st.Streifendaten.Freischnittbreite / 2 };
            else if (trim)
                r = new Schnitt { Mass = plan.Plattendaten.Breite - plan.Plattendaten.BesBreiteUnten };
            else
                r = new Schnitt { Mass = plan.Plattendaten.Breite - st.Streifendaten.Freischnittbreite / 2 };

            plan.SchnittList.Add(r);
            //Über die verschnumpfung sich reinarbeiten
            r = new Schnitt { Mass = st.Streifendaten.Streifenbreite };
            if (st.GuidList != null && st.GuidList.Any())
                r.GuidList = new List<Guid>(st.GuidList);
            if (st.IdList != null && st.IdList.Any())
                r.IdList = new Dict(st.IdList);

            // A single finished part is credited on the strip cut. Only IDs not already copied
            // from the strip are added.
            if (st.BauteilList.Count == 1 && isFinished(st.BauteilList[0], st, plan.Plattendaten))
            {
                foreach (KeyValuePair<int, int> id in (Dictionary<int, int>)st.BauteilList[0].IdList)
                {
                    if (r.IdList == null)
                        r.IdList = new Dict();
                    if (!r.IdList.ContainsKey(id.Key))
                        r.IdList.Add(id);
                }
                foreach (Guid guid in st.BauteilList[0].guid)
                {
                    if (r.GuidList == null)
                        r.GuidList = new List<Guid>();
                    if (!r.GuidList.Contains(guid))
                        r.GuidList.Add(guid);
                }
            }

            plan.SchnittList.Add(r);

            return plan;
        }

        /// <summary>
        /// Umwandlung eines MA300 in einen Hauptplan
        /// </summary>
        /// <param name="s">Der einzuwandelnde Streifen</param>
        /// <param name="datenMa200">Die spezifikationsdaten des Holzwerkstoffs</param>
        /// <param name="cd">Wird für die Wiederholung des Prozesses in der Rekursion benötigt</param>
        public static IPlan StreifenzuPlan(IStreifen s, IPlatte datenMa200, int cd, IDictionary<int, IBauteil> comp, IList<IRechteck> rects, Guid g)
        {
            // The remaining-piece setting is passed to Schnittliste and selects a RestVorne or
            // RestHinten cut list.
            bool restvorne = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", value => restvorne = value));

            int i = 0;
            IPlan pl = new HauptPlan();
            pl.PlanGuid = g;

            //Komponenten
            if (comp != null)
                pl.Components = new Dictionary<int, IBauteil>(comp);
            else
                pl.Components = new Dictionary<int, IBauteil>();

            pl.Rects = new List<IRechteck>(rects);

            // The depth comes from the caller; at zero or below, WidthCanBeGreater is switched
            // off, which makes Schnittliste run Checkmeasures on this plan.
            pl.Countdepth = cd;
            if (s.Streifendaten != null)
            {
                // The strip becomes a rotated plate: strip width turns into Laenge, plate length
                // into Breite, and the right and left length trims become the lower and upper
                // width trims. Example: a 600 strip of a 2800 × 2070 plate gives a 600 × 2800
                // plan; Tiefe grows by one.
                pl.Plattendaten = new MA200 { Laenge = s.Streifendaten.Streifenbreite, Breite = datenMa200.Laenge, Dicke = datenMa200.Dicke, BesBreiteUnten = datenMa200.BesLaengeRechts, BesBreiteOben = datenMa200.BesLaengeLinks, Stapel = datenMa200.Stapel, Saegeblattbreite = datenMa200.Saegeblattbreite, Tiefe = datenMa200.Tiefe + 1 };
                if (pl.Countdepth <= 0)
                    pl.WidthCanBeGreater = false;
            }
            //einzelschnitte ermitteln
            for (int index = 0; index < s.BauteilList.Count; index++)
            {
                if (s.BauteilList[index] is Rechteck)
                {
                    (s.BauteilList[index] as Rechteck).Convert(ref s, ref pl, ref i, ref index);
                }
            }
            //Schnittlistenberechnung
            pl.SchnittList = Schnittliste(pl, false, restvorne, false);

            //Koordinaten ermitteln
            double X = 0;
            double Y = 0;
            double Z = 0;
            // Weitere starts at the plan width and drops by each strip's width plus free width,
            // and Z restarts at 0 for each strip; each part's position is computed from the
            // running values and the part before it.
            double Weitere = pl.Plattendaten.Breite;
            double Laenge = 0;
            double Breite = 0;
            foreach (IStreifen streifen in pl.StreifenList)
            {
                for (int j = 0; j < streifen.BauteilList.Count; j++)
                {
                    if (streifen.BauteilList[j] is Rechteck)
                    {
                        (streifen.BauteilList[j] as Rechteck).CalculatePosition(ref X, ref Y, ref Z, ref Weitere, ref Laenge, ref Breite, j > 0 ? streifen.BauteilList[j - 1] : null, streifen.BauteilList, j, _sawbladewidth);
                    }
                }
                Weitere -= streifen.Streifendaten.Streifenbreite + streifen.Streifendaten.Freischnittbreite;
                Z = 0;
            }

            return pl;

        }

        /// <summary>
        /// Erstellt eine Schnittliste für einen Plan
        /// </summary>
        /// <param name="p">Der bearbeitete Plan</param>
        /// <param name="tensionfree">gibt an ob es sich um einen spannungsfreien Streifen handelt</param>
        /// <param name="remainingpiece">Reihenfolge der Restscheiben</param>
        /// <param name="b">gibt an ob es sich um den 1. Schnitt handelt</param>
        /// <returns>Die erstellte Schnittliste</returns>
        public static List<ISchnitt> Schnittliste(IPlan p, bool tensionfree, bool remainingpiece, bool b, double headPlanOffset = 0)
        {
            // The cut list starts with a positioning cut; each later cut is a width measured from
            // the previous cut, so the cuts plus one blade each add up to the first cut.
            List<ISchnitt> cutting = new List<ISchnitt>();

            bool chippingEnabled = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetChippingEnabled", value => chippingEnabled = value));
            double maxRestTensionfree = 0;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetMaxRestTensionfree", value => maxRestTensionfree = value));

            // Chipping forces the normal cases even for tension-free plans. Example: tension-free
            // true, chipping off and remainingpiece true give "SpannungsfreiRestVorne".
            string caseType = "";
            //Unterscheidung um die Schnittliste zu erstellen
            if (tensionfree && chippingEnabled == false)
                caseType += "Spannungsfrei";
            else
                caseType += "normal";

            if (remainingpiece)
                caseType += "RestVorne";
            else
                caseType += "RestHinten";

            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetNotePlateSize", value => bExactPlateMasses = value));
            //Rest schneide neu?
            bool restcutnew = false;
            double measure = 0;
            double besMass = 0;
            // A trim measure of zero or less falls back to 30; NachschnitteBesäumen compares the
            // remaining width against it.
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetTrimMeasure", value => besMass = value));
            if (besMass <= 0)
                besMass = 30;
            Schnitt cut = new Schnitt();

            switch (caseType)
            {
                //Freischnittscheibe am Schluß, leftcut = true plus bauteile MA319
                case "SpannungsfreiRestVorne":
                {
                    // The first cut spans all strips with free width and blade, less half the last
                    // free width, plus the lower trim less one blade. Example: strips (600, 10) ×
                    // 2, blade 4, trim 10 give 1228 − 5 + 10 − 4 = 1229.
                    foreach (IStreifen s in p.StreifenList)
                        measure += s.Streifendaten.Streifenbreite + s.Streifendaten.Freischnittbreite + _sawbladewidth;

                    //Schnitt einfügen wegen Vorkopf oder Vorschnitt
                    measure -= p.StreifenList.Last().Streifendaten.Freischnittbreite / 2;
                    measure += p.Plattendaten.BesBreiteUnten - _sawbladewidth;
                    bool first = false;
                    bool mergeLast = true;
                    int v;
                    // When the leftover beyond the strips is below the limit, the first strip is
                    // taken into the positioning cut. Example: width 2070 with limit 900 leaves
                    // 841 < 900, so the first cut becomes 1229 − 614 = 615 and carries the first
                    // strip's IDs.
                    if (p.Plattendaten.Breite - measure < maxRestTensionfree)
                    {
                        v = 1;
                        measure -= p.StreifenList[0].Streifendaten.Streifenbreite + p.StreifenList[0].Streifendaten.Freischnittbreite + _sawbladewidth;
                        first = false;
                        // Exact double equality: only a single strip that fills the width exactly
                        // makes its cut strip width alone, with half its free width taken off the
                        // first cut.
                        if (p.Plattendaten.Breite == measure && p.StreifenList.Count == 1)
                        {
                            first = true;
                            measure -= p.StreifenList[0].Streifendaten.Freischnittbreite / 2;
                        }
                        measure += headPlanOffset;
                        cutting.Add(new Schnitt(measure, p.StreifenList[0].IdList, false));
                        // With a single strip that was already taken into the first cut, no strip
                        // cuts follow and nothing is merged.
                        mergeLast = p.StreifenList.Count >= 2;
                    }
                    else
                    {
                        v = 0;
                        first = false;
                        if(p.Plattendaten.Breite == measure && p.StreifenList.Count == 1)
                        {
                            first = true;
                            measure -= p.StreifenList[0].Streifendaten.Freischnittbreite / 2;
                        }
                        measure += headPlanOffset;
                        cutting.Add(new Schnitt(measure, null, false));
                    }

                    // Each remaining strip gets a cut of strip plus free width, or strip width
                    // alone when first is set; the IDs come from the strip's own lists.
                    if (mergeLast)
                    {
                        for (; v < p.StreifenList.Count; v++)
                        {
                            IStreifen str = p.StreifenList[v];
                            if (str.BauteilList.Count == 1 && isRest(str.BauteilList[0]) && v == p.StreifenList.Count)
                            {
                                foreach (KeyValuePair<int, int> d in (Dictionary<int, int>)str.BauteilList[0].IdList)
                                    cutting.Last().IdList.Add(d);
                                foreach (Guid guid in str.BauteilList[0].guid)
                                    cutting.Last().GuidList.Add(guid);
                                cutting.Last().Componentsfinished = 2;
                            }
                            else
                            {
                                Schnitt sn = new Schnitt
                                {
                                    Mass = first ? str.Streifendaten.Streifenbreite : str.Streifendaten.Streifenbreite + str.Streifendaten.Freischnittbreite,
                                    IdList = str.IdList != null && str.IdList.Any() ? str.IdList : new Dict(),
                                    GuidList = str.GuidList != null && str.GuidList.Any() ? str.GuidList : new List<Guid>()
                                };
                                cut = sn;
                                cutting.Add(cut);
                            }
                        }

                        // The last strip needs no cut of its own: its IDs and GUIDs move to the
                        // cut before it, then it is removed. Example: 1229, 610, 610 becomes 1229,
                        // 610. At least two cuts must exist here.
                        if (cutting.Last().IdList.Any())
                        {
                            cutting[cutting.Count - 2].IdList.Add(cutting.Last().IdList);
                            foreach (Guid guid in cutting.Last().GuidList)
                                cutting[cutting.Count - 2].GuidList.Add(guid);
                        }
                        cutting.RemoveAt(cutting.Count - 1);
                    }

                    // Exact width checking runs when the plan may not grow or exact plate sizes
                    // are requested.
                    if (!p.WidthCanBeGreater || bExactPlateMasses)
                        Checkmeasures(cutting, p.Plattendaten.Breite, false);

                    foreach (ISchnitt sn in cutting)
                        sn.TensionFreeCut = true;
                    // Without immersion no tension-free cut is credited with finished parts, so
                    // all ID and GUID lists are reset.
                    if (!_tensionfreeImmersion)
                    {
                        foreach (ISchnitt sn in cutting)
                        {
                            sn.IdList = new Dict();
                            sn.GuidList = new List<Guid>();
                        }
                    }
                    break;
                }
                //Rest im Anfang vorhanden
                case "normalRestVorne":
                {
                    // The positioning cut spans all strips with free width and blade, minus one
                    // trailing blade. Example: strips 600 and 500, no free width, blade 4 give 604
                    // + 504 − 4 = 1104.
                    for (int v = p.StreifenList.Count - 1; v >= 0; v--)
                    {
                        IStreifen str = p.StreifenList[v];
                        measure += str.Streifendaten.Streifenbreite + str.Streifendaten.Freischnittbreite + _sawbladewidth;
                    }
                    measure -= _sawbladewidth;
                    //Schnitt für den Restabschnitt oder Besäumen
                    bool eco = false;
                    bool addSomeNumber = true;
                    // An upper width trim is added to the positioning cut and prevents the
                    // final-cut merge below.
                    if (p.Plattendaten.BesBreiteOben > 0)
                    {
                        measure += p.Plattendaten.BesBreiteOben;
                        addSomeNumber = false;
                    }
                    else if (_destackingConveyorWidth > 0 && p.StreifenList.Count > 1)
                    {
                        if (p.StreifenList.Last().Streifendaten.Streifenbreite + p.StreifenList[p.StreifenList.Count - 2].Streifendaten.Streifenbreite > _destackingConveyorWidth
                            && p.StreifenList[p.StreifenList.Count - 2].BauteilList.Count==1 &&
                             isFinished(p.StreifenList[p.StreifenList.Count - 2].BauteilList[0], p.StreifenList[p.StreifenList.Count - 2], p.Plattendaten) &&
                            p.StreifenList.Last().BauteilList.Count == 1 &&
                             isFinished(p.StreifenList.Last().BauteilList[0], p.StreifenList.Last(), p.Plattendaten))
                        {
                            addSomeNumber = false;
                            eco = true;
                        }
                    }

                    // A positioning cut beyond width plus blade is pulled back. Example: width
                    // 1100 and measure 1114 with trim 10 give 1104 > 1100, so the cut becomes
                    // 1100; had 1104 fit, only the trim would be dropped.
                    if (p.Plattendaten.Breite + _sawbladewidth < measure)
                    {
                        if (p.Plattendaten.Breite < measure - p.Plattendaten.BesBreiteOben)
                        {
                            measure = p.Plattendaten.Breite;
                        }
                        else
                        {
                            measure -= p.Plattendaten.BesBreiteOben;
                        }
                    }

                    measure += headPlanOffset;
                    // With shredding, the strip of plate beyond the positioning cut is broken into
                    // pieces. Example: width 2070, measure 1104, flap 300, blade 4: cuts at 1766,
                    // then 300, then twice 358 / 2 − 4 = 175.
                    if (_wasteShreddingActivate && _wasteFlipWidth > 0 && p.Plattendaten.Breite - _wasteFlipWidth - _sawbladewidth > measure)
                    {
                        double plusWasteMeasure = 0;
                        if (p.Plattendaten.Breite - (_wasteFlipWidth + _sawbladewidth) * 2 > measure)
                        {
                            cutting.Add(new Schnitt(p.Plattendaten.Breite - _wasteFlipWidth - _sawbladewidth, null, true, false, true));
                            plusWasteMeasure = p.Plattendaten.Breite - _wasteFlipWidth - _sawbladewidth;
                            while (plusWasteMeasure - (_wasteFlipWidth + _sawbladewidth) * 2 > measure)
                            {
                                plusWasteMeasure -= _wasteFlipWidth + _sawbladewidth;
                                cutting.Add(new Schnitt(_wasteFlipWidth, null, true, false, true));
                            }
                            plusWasteMeasure -= measure;
                            cutting.Add(new Schnitt(plusWasteMeasure / 2 - _sawbladewidth, null, true, false, true));
                            cutting.Add(new Schnitt(plusWasteMeasure / 2 - _sawbladewidth, null, true, false, true));

                        }
                        else
                        {
                            // When fewer than two flap widths fit, the remainder is halved.
                            // Example: measure 1500 leaves 570, so cuts at 2070 − 285 = 1785 and
                            // 285 − 4 = 281.
                            plusWasteMeasure = p.Plattendaten.Breite - measure;
                            cutting.Add(new Schnitt(p.Plattendaten.Breite - plusWasteMeasure / 2, null, true, false, true));
                            cutting.Add(new Schnitt(plusWasteMeasure / 2 - _sawbladewidth, null, true, false, true));
                        }
                    }
                    else
                    {
                        cutting.Add(new Schnitt(measure, null, true));
                    }
                    // Only the most recent cut so far has ContainsWaste reset; any earlier waste
                    // cuts keep their setting.
                    if (cutting != null && cutting.Count > 0) cutting.Last().ContainsWaste = false;
                    //Schnittlistenerstellung
                    for (int i = 0; i < p.StreifenList.Count; i++)
                    {
                        IStreifen stre5 = p.StreifenList[i];
                        // A strip holding one rest part gets no cut of its own unless trimming is
                        // forced. If only the positioning cut exists, that cut shrinks by the
                        // strip, blade included; otherwise the previous cut takes the rest's IDs
                        // and is marked Componentsfinished = 2.
                        if ((stre5.BauteilList.Count == 1) && isRest(stre5.BauteilList[0]) && !_forceTrimming)
                        {
                            restcutnew = true;
                            foreach (KeyValuePair<int, int> kvp2 in (Dictionary<int, int>)stre5.BauteilList[0].IdList)
                                cutting.Last().IdList.Add(kvp2);
                            foreach (Guid guid in stre5.BauteilList[0].guid)
                                cutting.Last().GuidList.Add(guid);
                            if (cutting.Count == 1)
                                cutting[0].Mass -= stre5.Streifendaten.Streifenbreite + stre5.Streifendaten.Freischnittbreite + _sawbladewidth;
                            else
                                cutting.Last().Componentsfinished = 2;
                            continue;
                        }
                        cut = new Schnitt
                        {
                            Mass = stre5.Streifendaten.Streifenbreite,
                            IdList = stre5.IdList == null ? new Dict() : stre5.IdList,
                            GuidList = (stre5.GuidList != null && stre5.GuidList.Any())?stre5.GuidList:new List<Guid>()
                        };
                        // On top-level plans (depth 2), a single finished part adds its own IDs
                        // and GUIDs to the strip's cut.
                        if (stre5.BauteilList.Count == 1 && isFinished(stre5.BauteilList[0], stre5, p.Plattendaten) && p.Countdepth == 2)
                        {
                            foreach (KeyValuePair<int, int> kvp2 in (Dictionary<int, int>)stre5.BauteilList[0].IdList)
                                cut.IdList.Add(kvp2);
                            foreach (Guid guid in stre5.BauteilList[0].guid)
                                cut.GuidList.Add(guid);
                        }
                        cutting.Add(cut);
                    }

                    int state = 0;
                    // The after-trim adds half the computed trim to the positioning cut, e.g. 30 /
                    // 2 = 15, and stores that half in AfterCutMeasure; a rest strip handled above
                    // suppresses this.
                    if (NachschnitteBesäumen(p, cutting, ref besMass, ref state) && !restcutnew)
                    {
                        cutting.First().Mass += Math.Abs(besMass / 2);
                        p.AfterCutMeasure = besMass / 2;
                    }
                    //remove last cut if sum is correct
                    double g = cutting[0].Mass;
                    for (int i = 1; i < cutting.Count; i++)
                    {
                        cut = (Schnitt)cutting[i];
                        g -= cut.Mass + _sawbladewidth;
                    }

                    if (addSomeNumber && cutting.Count >= 2 && !(Math.Abs(g) > 0.001))
                    {
                        if (((Dictionary<int, int>)cutting.Last().IdList).Count > 0 && ((Dictionary<int, int>)cutting[cutting.Count - 2].IdList).Count > 0)
                            cutting[cutting.Count - 2].Componentsfinished += cutting.Last().Componentsfinished;
                        cutting[cutting.Count - 2].IdList.Add(cutting.Last().IdList);
                        foreach (Guid guid in cutting.Last().GuidList)
                            cutting[cutting.Count - 2].GuidList.Add(guid);
                        cutting.RemoveAt(cutting.Count - 1);
                    }

                    // && binds tighter than ||: an exact check runs when the plan may not grow, or
                    // exact sizes are requested without forced trimming, outside the eco case. The
                    // forcing variant runs only with exact sizes and forced trimming.
                    if ((!p.WidthCanBeGreater || bExactPlateMasses && !_forceTrimming) && !eco)
                    {
                        Checkmeasures(cutting, p.Plattendaten.Breite, false);
                    }
                    else if (!(p.WidthCanBeGreater == true && bExactPlateMasses == false || eco))
                    {
                        //Über die verschnumpfung sich reinarbeiten. Falls Resteintrag vergessen wurde
                        Checkmeasures(cutting, p.Plattendaten.Breite, true);
                    }
                    break;
                }
                case "SpannungsfreiRestHinten":
                {
                    // last is true only for a single strip whose width plus free width equals the
                    // plate width within 0.005; its cut then omits the free width.
                    bool last = false;
                    if (p.StreifenList.Count == 1)
                        last = System.Math.Abs(p.Plattendaten.Breite - (p.StreifenList[0].Streifendaten.Freischnittbreite + p.StreifenList[0].Streifendaten.Streifenbreite)) < 0.005;

                    // The first cut keeps the first strip and half its free width at the far side.
                    // Example: 2070 − 10 − 600 − 5 − 4 = 1451; it carries the rest part's IDs when
                    // that strip is a single rest part.
                    measure = p.Plattendaten.Breite - p.Plattendaten.BesBreiteUnten - p.StreifenList[0].Streifendaten.Streifenbreite - p.StreifenList[0].Streifendaten.Freischnittbreite / 2 - _sawbladewidth;
                    measure += headPlanOffset;
                    if (p.StreifenList[0].BauteilList.Count == 1 && isRest(p.StreifenList[0].BauteilList[0]))
                    {
                        cutting.Add(new Schnitt(measure, p.StreifenList[0].BauteilList[0].IdList));
                    }
                    else
                    {
                        cutting.Add(new Schnitt(measure));
                    }

                    for (int i = 1; i < p.StreifenList.Count; i++)
                    {
                        IStreifen stre5 = p.StreifenList[i];
                        // Later rest strips only add their IDs to the most recent cut and mark it
                        // Componentsfinished = 2; other strips get a cut of free plus strip width.
                        if (stre5.BauteilList.Count == 1 && isRest(stre5.BauteilList[0]))
                        {
                            foreach (KeyValuePair<int, int> kvp2 in (Dictionary<int, int>)stre5.BauteilList[0].IdList)
                                cutting.Last().IdList.Add(kvp2);
                            foreach (Guid guid in stre5.BauteilList[0].guid)
                                cutting.Last().GuidList.Add(guid);
                            cutting.Last().Componentsfinished = 2;
                        }
                        else
                        {
                            cut = new Schnitt
                            {
                                Mass = last ? stre5.Streifendaten.Streifenbreite : stre5.Streifendaten.Freischnittbreite + stre5.Streifendaten.Streifenbreite,
                                IdList = stre5.IdList == null ? new Dict() : stre5.IdList,
                                GuidList = (stre5.GuidList != null && stre5.GuidList.Any()) ? stre5.GuidList : new List<Guid>(),
                            };
                            cutting.Add(cut);
                        }
                    }

                    //Rest-Verschnumpft Summe von allen Abschnitten
                    double schnitt1 = 0;
                    foreach (IStreifen s in p.StreifenList)
                        schnitt1 += s.Streifendaten.Streifenbreite + s.Streifendaten.Freischnittbreite;

                    //Falls Summe kleiner als Rest-Grenze dann direkt Schneiden
                    if (cutting.Count > 1 && p.Plattendaten.Breite - schnitt1 < maxRestTensionfree)
                    {
                        Schnitt t = (Schnitt)cutting.Last();
                        cutting.RemoveAt(cutting.Count - 1);
                        if (t.IdList != null)
                            cutting.Last().IdList.Add(t.IdList);
                    }
                    foreach (ISchnitt sn in cutting)
                        sn.TensionFreeCut = true;
                    if (!_tensionfreeImmersion)
                    {
                        foreach (ISchnitt sn in cutting)
                        {
                            sn.IdList = new Dict();
                            sn.GuidList = new List<Guid>();
                        }
                    }
                    break;
                }
                case "normalRestHinten":
                {
                    // A zero-width placeholder opens the list, so rest parts at the start have a
                    // cut to attach their IDs to; it is removed or replaced below.
                    cutting.Add(new Schnitt(0, null, true));
                    measure = p.Plattendaten.Breite;
                    for (int i = 0; i < p.StreifenList.Count; i++)
                    {
                        IStreifen stre5 = p.StreifenList[i];
                        if (stre5.BauteilList.Count == 1 && isRest(stre5.BauteilList[0]))
                        {
                            restcutnew = true;
                            foreach (KeyValuePair<int, int> kvp2 in (Dictionary<int, int>)stre5.BauteilList[0].IdList)
                                cutting.Last().IdList.Add(kvp2);
                            foreach (Guid guid in stre5.BauteilList[0].guid)
                                cutting.Last().GuidList.Add(guid);
                            cutting.Last().Componentsfinished = 2;
                        }
                        else
                        {
                            cut = new Schnitt
                            {
                                Mass = stre5.Streifendaten.Streifenbreite,
                                IdList = stre5.IdList == null ? new Dict() : stre5.IdList,
                                GuidList = (stre5.GuidList != null && stre5.GuidList.Any()) ? stre5.GuidList : new List<Guid>()
                            };
                            if (stre5.BauteilList.Count == 1 && isFinished(stre5.BauteilList[0], stre5, p.Plattendaten) && p.Countdepth == 2)
                            {
                                foreach (KeyValuePair<int, int> kvp2 in (Dictionary<int, int>)stre5.BauteilList[0].IdList)
                                    cut.IdList.Add(kvp2);
                                foreach (Guid guid in stre5.BauteilList[0].guid)
                                    cut.GuidList.Add(guid);
                            }
                            cutting.Add(cut);
                        }
                        // measure tracks the uncut width left after each strip, e.g. 2070 − 604 −
                        // 604 = 862 after two 600 strips with blade 4.
                        measure -= stre5.Streifendaten.Streifenbreite + stre5.Streifendaten.Freischnittbreite + _sawbladewidth;
                    }

                    // The leftover is broken into flap-width waste cuts while it exceeds the flap:
                    // 862 → 558 → 254 with flap 300, giving two waste cuts.
                    while (_wasteShreddingActivate && _wasteFlipWidth > 0 && measure > _wasteFlipWidth)
                    {
                        cutting.Add(new Schnitt(_wasteFlipWidth, null, false, false, true));
                        measure -= _wasteFlipWidth + _sawbladewidth;
                    }
                    if (cutting != null && cutting.Count > 0) cutting.Last().ContainsWaste = false;

                    int state = 0;
                    // With an after-trim, the placeholder becomes width minus half the trim, e.g.
                    // 2070 − 15 = 2055.
                    if (NachschnitteBesäumen(p, cutting, ref besMass, ref state) && !restcutnew)
                    {
                        cutting.First().Mass = p.Plattendaten.Breite - besMass / 2;
                        p.AfterCutMeasure = besMass / 2;
                    }
                    else if (Math.Abs(p.Plattendaten.BesBreiteUnten) <= 0 && cutting.Count > 1)
                    {
                        cutting[1].Mass = p.Plattendaten.Breite - p.StreifenList[0].Streifendaten.Streifenbreite - _sawbladewidth;
                        cutting.RemoveAt(0);
                    }
                    break;
                }
            }

            // Every cut whose IDs include a rest part is marked ContainsRest; this needs each
            // cut's IdList to be a Dictionary<int, int>.
            CheckRest(cutting, p);

            return cutting;
        }

        private static bool NachschnitteBesäumen(IPlan p, IList<ISchnitt> sn, ref double besMass, ref int state)
        {
            bool nachschnitteBesäumen = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetTrimAfterCut", value => nachschnitteBesäumen = value));

            // The after-trim applies only when enabled and no width trim is set on the plate.
            if (!nachschnitteBesäumen || p.Plattendaten.BesBreiteUnten > 0 || p.Plattendaten.BesBreiteOben > 0)
                return false;

            // The first cut is taken out of the sum either way, so sum is every later cut plus one
            // blade each. Example: cuts 2000, 1000, 1000 with blade 4 give 2008.
            double sum = sn.Sum(schnitt => schnitt.Mass + _sawbladewidth);

            if (sn.First().Mass.Equals(0))
            {
                sum -= _sawbladewidth;
            }
            // Sägeblattstaerke
            else
            {
                sum -= sn.First().Mass + _sawbladewidth;
            }

            // With 2070 − 2008 = 62 ≥ 30, the trim measure stays as set and the call succeeds.
            if (p.Plattendaten.Breite - sum >= besMass)
                return true;

            // Otherwise the remainder becomes the trim. A positive remainder is halved (20 → 10,
            // state 2); one between −blade and 0 gets the blade added (−2 → 2, state 1); anything
            // smaller fails.
            besMass = p.Plattendaten.Breite - sum;

            if (besMass > 0)
            {
                besMass = Math.Abs(besMass) / 2;
                state = 2;
                return true;
            }
            else if(besMass >= -_sawbladewidth)
            {
                besMass = besMass + _sawbladewidth;
                state = 1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Randbedingung
        /// </summary>
        /// <param name="streifen">Der bearbeitete Streifen</param>
        /// <param name="plan">Der aktuelle bearbeitete Hauptplan</param>
        /// <returns>Ist sie erfüllt?</returns>
        public static bool Bedingung(IStreifen streifen, IPlan plan)
        {
            // A strip with no parts never needs a plan, and one with several parts always does.
            if (streifen.BauteilList.Count == 0) return false;
            if (streifen.BauteilList.Count > 1) return true;
            // A single part smaller than the plate in both directions needs further cutting, e.g.
            // 500 × 300 on 600 × 2800.
            if (streifen.BauteilList[0].Breite < plan.Plattendaten.Breite && streifen.BauteilList[0].Laenge < plan.Plattendaten.Laenge)
                return true;
            // On a depth-1 plan, a part spanning the full length is done, even if it is narrower.
            if (plan.Countdepth == 1 && streifen.BauteilList[0].Laenge == plan.Plattendaten.Laenge)
                return false;
            // Otherwise, on a depth-1 plan a part smaller in either direction still needs cutting;
            // at other depths a single part must be smaller in both directions.
            if (plan.Countdepth == 1)
                if (streifen.BauteilList[0].Breite < plan.Plattendaten.Breite || streifen.BauteilList[0].Laenge < plan.Plattendaten.Laenge)
                    return true;
            return false;
        }

        private static void CheckRest(IList<ISchnitt> schnitte, IPlan plan)
        {
            foreach (ISchnitt schnitt in schnitte)
            {
                foreach (int key in (schnitt.IdList as Dictionary<int, int>).Keys)
                {
                    if (isRest(GetBauteilByID(key, plan)))
                        schnitt.ContainsRest = true;
                }
            }
        }

        /// <summary>
        /// Parts are looked up by ID key. Main plans search their strips; head plans search the
        /// cross head, the longitudinal head and then the main plan; the first match wins, and any
        /// other type gives null, which isRest treats as not a rest.
        /// </summary>
        private static IRechteck GetBauteilByID(int id, IPlan p)
        {
            if (p is HauptPlan || p is QuerstreifenHauptPlan)
            {
                foreach (IStreifen st in p.StreifenList)
                    foreach (IRechteck r in st.BauteilList)
                        if (r.IdList.ContainsKey(id))
                            return r;
                return null;
            }
            else if (p is KopfPlan)
            {
                if (p.Querkopf != null && p.Querkopf.StreifenList != null)
                    foreach (IStreifen st in p.Querkopf.StreifenList)
                        foreach (IRechteck r in st.BauteilList)
                            if (r.IdList.ContainsKey(id))
                                return r;

                if (p.Laengskopf != null && p.Laengskopf.StreifenList != null)
                    foreach (IStreifen st in p.Laengskopf.StreifenList)
                        foreach (IRechteck r in st.BauteilList)
                            if (r.IdList.ContainsKey(id))
                                return r;

                if (p.Hauptplan != null && p.Hauptplan.StreifenList != null)
                    foreach (IStreifen st in p.Hauptplan.StreifenList)
                        foreach (IRechteck r in st.BauteilList)
                            if (r.IdList.ContainsKey(id))
                                return r;

                return null;
            }
            return null;
        }

        /// <summary>
        /// Überprüfung der Maße, falls Verschnumpfung möglich
        /// </summary>
        /// <param name="cuts">Die Schnittliste</param>
        /// <param name="boardwidth">Breite der Platte</param>
        /// <param name="forcetrimming">Erzwingt die Trimmung</param>
        private static void Checkmeasures(IList<ISchnitt> cuts, double boardwidth, bool forcetrimming)
        {
            bool nachschnitteBesäumen = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetTrimAfterCut", value => nachschnitteBesäumen = value));

            bool bExactPlateMasses = false;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetNotePlateSize", value => bExactPlateMasses = value));

            // With the after-trim enabled and exact sizes not requested, the measures are left as
            // they are.
            if (nachschnitteBesäumen && !bExactPlateMasses)
            {
                return;
            }

            //Check erster Schnitt
            if (cuts.Count < 2)
                return;
            // The positioning cut is rounded to two decimals before it is compared with the board
            // width by exact equality.
            double c = cuts[0].Mass;
            double d = Math.Round(c, 2);
            //Falls Schnitt gleich der Boardbreite
            if (d.Equals(boardwidth) && !forcetrimming)
            {
                Schnitt t = (Schnitt)cuts[1];
                foreach (KeyValuePair<int, int> kvp in (Dictionary<int, int>)cuts[1].IdList)
                    cuts[0].IdList.Add(kvp);
                foreach (Guid guid in cuts[1].GuidList)
                    cuts[0].GuidList.Add(guid);
                double newMeasure = cuts[0].Mass - (t.Mass + _sawbladewidth);
                cuts.RemoveAt(1);
                cuts[0].Mass = newMeasure;
                c = newMeasure;
                for (int i = 1; i < cuts.Count; i++)
                {
                    c -= ((Schnitt)cuts[i]).Mass + _sawbladewidth;
                }
            }
            else
            {
                // c ends up as the positioning cut minus every later cut plus blade, which is the
                // width left for the final piece.
                for (int i = 1; i < cuts.Count; i++)
                {
                    c -= ((Schnitt)cuts[i]).Mass + _sawbladewidth;
                }
            }
            if (cuts.Count < 2)
                return;

            //Falls Schnitt = 0
            if (Math.Round(c, 2) <= -_sawbladewidth + 0.05)
            {
                if (((Schnitt)cuts[cuts.Count - 1]).IdList != null && ((Dictionary<int, int>)((Schnitt)cuts[cuts.Count - 1]).IdList).Count > 0)
                {
                    if (((Dictionary<int, int>)((Schnitt)cuts[cuts.Count - 2]).IdList).Count > 0)
                        ((Schnitt)cuts[cuts.Count - 2]).Componentsfinished = 2;
                    foreach (KeyValuePair<int, int> kvp in (Dictionary<int, int>)((Schnitt)cuts[cuts.Count - 1]).IdList)
                        ((Schnitt)cuts[cuts.Count - 2]).IdList.Add(kvp);
                }
                if (((Schnitt)cuts[cuts.Count - 1]).GuidList.Count > 0)
                {
                    foreach (Guid guid in ((Schnitt)cuts[cuts.Count - 1]).GuidList)
                        ((Schnitt)cuts[cuts.Count - 2]).GuidList.Add(guid);
                }
                cuts.RemoveAt(cuts.Count - 1);
            }
        }

        /// <summary>
        /// Counts how many strips of the given width, laid side by side from 0, each overlap the
        /// next clamp's span, stopping at the first strip without overlap or when the clamps run
        /// out.
        /// </summary>
        private static int GetMaxPlatesSideBySide(double stripewidth)
        {
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmerLength", value => _clampLength = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmerWidth", value => _clampWidth = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer1", value => _clamps[0] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer2", value => _clamps[1] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer3", value => _clamps[2] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer4", value => _clamps[3] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer5", value => _clamps[4] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer6", value => _clamps[5] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer7", value => _clamps[6] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer8", value => _clamps[7] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer9", value => _clamps[8] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer10", value => _clamps[9] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer11", value => _clamps[10] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer12", value => _clamps[11] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer13", value => _clamps[12] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer14", value => _clamps[13] = value));
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<int>("GetKlemmer15", value => _clamps[14] = value));

            int anz = 0;
            int i = 0;
            double clampsLeftPos;
            // Each clamp covers its position ± half the clamp width. Example: clamp 100 with width
            // 40 covers 80 to 120, which overlaps a 300 strip at 0 to 300, so the count becomes 1.
            double clampsRightPos = _clamps[i] - _clampWidth / 2;
            double clampsLeftneu = clampsRightPos + _clampWidth;
            clampsLeftPos = 0;
            double stripesLeftPos = stripewidth;

            bool mehrZeilen = true;

            while (mehrZeilen) //vorerst eine Reihe Aufspannung
            {
                mehrZeilen = false;
                if (clampsLeftPos <= clampsRightPos && clampsLeftneu <= stripesLeftPos)
                {
                    mehrZeilen = true;
                    anz++;
                }
                else if (clampsRightPos <= clampsLeftPos && clampsLeftPos <= clampsLeftneu)
                {
                    mehrZeilen = true;
                    anz++;
                }
                else if (clampsRightPos <= stripesLeftPos && stripesLeftPos <= clampsLeftneu)
                {
                    mehrZeilen = true;
                    anz++;
                }
                else if (clampsRightPos <= clampsLeftPos && stripesLeftPos <= clampsLeftneu)
                {
                    mehrZeilen = true;
                    anz++;
                }

                i++; //Klemmen fläche -> Platten-> Streifen -> Bauteile-> Rects

                if (i >= _clamps.Count()) break;
                clampsRightPos = _clamps[i] - _clampWidth / 2;
                clampsLeftneu = clampsRightPos + _clampWidth;
                // Clamps that start before the current strip's end are skipped, so each strip is
                // checked against a clamp lying further along.
                while (clampsRightPos < stripesLeftPos && i + 1 < _clamps.Count())
                {
                    i++;
                    clampsRightPos = _clamps[i];
                    clampsLeftneu = clampsRightPos + _clampWidth;
                }

                clampsLeftPos += stripewidth;
                stripesLeftPos += stripewidth;
            }
            return anz;
        }

        /// <summary>
        /// MA319, MA419, MA619 and MA419Q parts count as rests; any other type, and null, do not.
        /// </summary>
        private static bool isRest(IRechteck r)
        {
            if (r is MA319)
                return true;
            if (r is MA419)
                return true;
            if (r is MA619)
                return true;
            if (r is MA419Q)
                return true;
            return false;
        }

        /// <summary>
        /// A part is finished when it spans the plate length within 0.0001: MA410Q, MA611 and MA311
        /// are checked by Laenge, MA411 by Breite; any other type returns false.
        /// </summary>
        private static bool isFinished(IRechteck r, IStreifen s, IPlatte p)
        {
            bool f = false;
            if (r is MA410Q)
            {
                if (Math.Abs(r.Laenge - p.Laenge) < 0.0001)
                {
                    f = true;
                }
            }
            else if (r is MA411)
            {
                if (Math.Abs(r.Breite - p.Laenge) < 0.0001)
                {
                    f = true;
                }
            }
            else if (r is MA611 || r is MA311)
            {
                if (Math.Abs(r.Laenge - p.Laenge) < 0.0001)
                {
                    f = true;
                }
            }
            return f;
        }
    }
}
