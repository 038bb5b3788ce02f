/*
 * Keeps a list of plans with a cursor (AktPlanNr, AktSchnittNr) over the cuts of the workflow
 * sub-plans of one chosen plan, and derives cutting measures for that position. Fwd and Rwd move
 * the cursor, and the measure methods read the sub-plan and cut it points at, so both depend on
 * the same two numbers. Outside values such as the saw blade width, the multi-feed status, folders
 * and saw axis settings are pulled through MvvmLight Messenger requests whose callback sets a
 * field or local; if no recipient answers, the default stays. Save picks a target path and hands
 * it to WriteToFile, which writes the header, components, cross-saw values and every plan line by
 * line.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using FileAccess = Soldetia.Shared.Common.IO.FileAccess;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using GalaSoft.MvvmLight.Messaging;


namespace Soldetia.PC7000.Model.PlanProcessModel
{
    public class Plaene : IPlaene
    {
        /// <summary>
        /// Copies another instance: Info is rebuilt through MA000 and PlanList becomes a new list
        /// holding the same plan objects. p.Components must not be null, since the Dictionary
        /// constructor rejects null. SawBladeWidth is not taken from p but requested again.
        /// </summary>
        public Plaene(IPlaene p)
        {
            this.Info = p.Info == null ? null : new MA000(p.Info);
            this.PlanList = p.PlanList == null ? null : new List<IPlan>(p.PlanList);
            this.AktPlanNr = p.AktPlanNr;
            this.AktSchnittNr = p.AktSchnittNr;

            // The recipient of "GetSawbladeWidth" runs the callback to store the width; if none
            // answers, SawBladeWidth stays 0.
            Messenger.Default.Send<GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>>(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetSawbladeWidth", (value) => (this.SawBladeWidth) = value));
            Components = new Dictionary<int, IBauteil>(p.Components);
        }

        public Plaene()
        {
            this.AktPlanNr = 0;
            this.AktSchnittNr = 0;
            Messenger.Default.Send<GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>>(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetSawbladeWidth", (value) => (this.SawBladeWidth) = value));
            Components = new Dictionary<int, IBauteil>();
        }

        public int AktPlanNr { get; set; }
        public int AktSchnittNr { get; set; }
        public double SawBladeWidth { get; set; }
        public IDictionary<int, IBauteil> Components { get; set; }
        /// <summary>
        /// Set from outside; when Fwd finishes a sub-plan it rebuilds that sub-plan from this plan,
        /// then clears the field.
        /// </summary>
        public IPlan OriginalPlanForChipping { get; set; }

        public IQuersaegeDaten CrossSawAxisValues { get; set; }
        public IDateiInfo Info { get; set; }

        /// <summary>
        /// May be null until AddPlan creates it.
        /// </summary>
        public List<IPlan> PlanList { get; set; }

        public void AddPlan(IPlan plan)
        {
            if (this.PlanList == null)
            {
                this.PlanList = new List<IPlan>() { plan };
            }
            else
            {
                this.PlanList.Add(plan);
            }
        }

        /// <summary>
        /// Moves to the next cut of the current sub-plan in PlanList[plannr].WorkflowPlaene. wrappedToStart is
        /// set to true only when the last cut of the last sub-plan has been passed and the position
        /// wraps to 0/0.
        /// </summary>
        public void Fwd(int plannr, ref bool wrappedToStart)
        {
            // The cut index is advanced first; only the overflow check below moves on to the next
            // sub-plan.
            AktSchnittNr++;
            if (AktSchnittNr >= PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList.Count)
            {
                // The restore must happen before AktPlanNr++ so it replaces the sub-plan that was
                // just finished, not the next one.
                IPlan oldPlan = PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr];

                if (OriginalPlanForChipping != null)
                {
                    // Only these three plan kinds are rebuilt; any other kind stays as it is, but
                    // the field is still cleared below.
                    if (oldPlan is HauptPlan)
                        PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr] = new HauptPlan(OriginalPlanForChipping);
                    else if (oldPlan is KopfPlan)
                        PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr] = new KopfPlan(OriginalPlanForChipping);
                    else if (oldPlan is QuerstreifenHauptPlan)
                        PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr] = new QuerstreifenHauptPlan(OriginalPlanForChipping);
                }

                OriginalPlanForChipping = null;

                AktPlanNr++;
                AktSchnittNr = 0;
            }
            // Example: sub-plans with 3 and 2 cuts at position 1/1: the cut index becomes 2, which
            // reaches the count, so the plan index becomes 2, which equals the sub-plan count; the
            // plan and all sub-plans are reset, wrappedToStart is set and the cursor returns to
            // 0/0.
            if (AktPlanNr >= PlanList[plannr].WorkflowPlaene.PlanList.Count)
            {
                PlanList[plannr].Reset();
                foreach (IPlan p in PlanList[plannr].WorkflowPlaene.PlanList)
                    p.Reset();

                wrappedToStart = true;
                AktPlanNr = 0;
                AktSchnittNr = 0;
            }
            else
            {
                wrappedToStart = false;
            }
        }

        public void Rwd(int plannr)
        {
            // Stepping back from cut 0 moves to the last cut of the previous sub-plan, e.g. from
            // 1/0 to 0/(count-1). Unlike Fwd, no plan is reset when wrapping.
            AktSchnittNr--;
            if (AktSchnittNr < 0)
            {
                AktPlanNr--;
                if (AktPlanNr >= 0)
                {
                    List<ISchnitt> schnitt = PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList;
                    // With a null cut list the cut index stays at -1.
                    if (schnitt != null)
                        AktSchnittNr = schnitt.Count - 1;
                }
            }
            // Going back from 0/0 wraps to the last cut of the last sub-plan.
            if (AktPlanNr < 0)
            {
                AktPlanNr = PlanList[plannr].WorkflowPlaene.PlanList.Count - 1;
                List<ISchnitt> schnitt = PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList;
                if (schnitt != null)
                    AktSchnittNr = schnitt.Count - 1;
            }
        }

        public double SimulatedCuttingMeasure(int plannr)
        {
            bool resthinten = false;
            Messenger.Default.Send<GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>>(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", (value) => (resthinten) = value));

            double measure = 0.0;
            double summe = 0.0;
            if (PlanList[plannr].WorkflowPlaene.PlanList == null) return measure;
            // summe adds every cut from index 1 on, each plus one blade width, then one more blade
            // width. Example: cuts [0, 500, 300] with width 4 give 504 + 304 + 4 = 812.
            for (int idx = 1; idx < PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList.Count(); idx++)
                summe += PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[idx].Mass + SawBladeWidth;
            summe += SawBladeWidth;

            if (PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr] is KopfPlan)
            {
                // A separating cut under 0.05 counts as none: the measure starts at the first cut
                // and drops cuts 1..AktSchnittNr with a blade width each, e.g. 1000 - 300 - 4 =
                // 696 at AktSchnittNr 1.
                if (Math.Abs(PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].Trennschnitt.Mass) < 0.05)
                {
                    measure = PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[0].Mass;
                    for (int i = 1; i < AktSchnittNr + 1; i++)
                    {
                        measure -= PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[i].Mass;
                        // The subtracted blade width here comes from the first plan's panel data,
                        // not from SawBladeWidth used for summe.
                        measure -= this.PlanList[0].Plattendaten.Saegeblattbreite;
                    }
                }
                else
                    measure = PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].Plattendaten.Breite - PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].Trennschnitt.Mass - this.SawBladeWidth;
            }
            else
            {
                // A first cut of 0 means the measure starts from the panel width, reduced by
                // BesBreiteUnten unless the first strip has a free-cut width.
                if (PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[0].Mass.Equals(0.0))
                {
                    if (PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].StreifenList[0].Streifendaten.Freischnittbreite > 0)
                        measure = PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].Plattendaten.Breite;
                    else
                        measure = PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].Plattendaten.Breite - PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].Plattendaten.BesBreiteUnten;

                    var tmpAktSchnittNr = AktSchnittNr;
                    if (AktPlanNr == 0 && AktSchnittNr == 0 && PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].StreifenList[0].Streifendaten.Freischnittbreite > 0)
                        AktSchnittNr = 0;

                    for (int i = 1; i < AktSchnittNr + 1; i++)
                    {
                        measure -= PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[i].Mass;
                        measure -= this.PlanList[0].Plattendaten.Saegeblattbreite;
                    }
                    // When summe is within 0.1 of the first cut's Mass, the start is the full
                    // panel width instead, without the BesBreiteUnten reduction.
                    if (Math.Abs(summe - PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[0].Mass) < 0.1)
                    {
                        measure = PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].Plattendaten.Breite;
                        for (int i = 1; i < AktSchnittNr + 1; i++)
                        {
                            measure -= PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[i].Mass;
                            measure -= this.PlanList[0].Plattendaten.Saegeblattbreite;
                        }
                    }

                    AktSchnittNr = tmpAktSchnittNr;
                }
                else
                {
                    // Otherwise the start is the first cut's Mass when the width may be greater,
                    // or summe; then cuts up to the cursor are removed. Example: summe 812,
                    // AktSchnittNr 1, cut 500, blade 4 give 812 - 504 = 308.
                    if (PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].WidthCanBeGreater)
                    {
                        measure = PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[0].Mass;
                        for (int i = 1; i < AktSchnittNr + 1; i++)
                        {
                            measure -= PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[i].Mass;
                            measure -= this.PlanList[0].Plattendaten.Saegeblattbreite;
                        }
                    }
                    else
                    {
                        measure = summe;

                        for (int i = 1; i < AktSchnittNr + 1; i++)
                        {
                            measure -= PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[i].Mass;
                            measure -= this.PlanList[0].Plattendaten.Saegeblattbreite;
                        }
                    }
                }
            }
            return measure;
        }

        /// <summary>
        /// Unlike the simulated measure this subtracts cut 0 as well. Example: width 2000, cuts
        /// [10, 500], blade 4, AktSchnittNr 1: 2000 - 14 - 504 = 1482.
        /// </summary>
        public double CuttingMeasure(int plannr)
        {
            double value = PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].Plattendaten.Breite;

            for (int i = 0; i < AktSchnittNr + 1; i++)
            {
                value -= PlanList[plannr].WorkflowPlaene.PlanList[AktPlanNr].SchnittList[i].Mass;
                value -= this.PlanList[0].Plattendaten.Saegeblattbreite;
            }

            return value;
        }

        /// <summary>
        /// Returns the list entry only when p is a HauptPlan instance held in PlanList; in every
        /// other case the result is null, since non-HauptPlan items cast to null.
        /// </summary>
        public IPlan FindIdentic(IPlan p)
        {
            foreach (IPlan item in PlanList)
            {
                if (ReferenceEquals(item as HauptPlan, p as HauptPlan))
                    return item as HauptPlan;
            }
            return null;
        }

        /// <summary>
        /// Each plan's lookup overwrites the result; the first one with a non-null IdList is
        /// returned. Otherwise the last plan's result, possibly null, is returned, and the new
        /// MA311 only survives an empty PlanList.
        /// </summary>
        public IRechteck GetRechteck(Guid guid)
        {
            IRechteck rechteck = new MA311();
            foreach (var rect in PlanList)
            {
                rechteck = rect.GetRectanglebyGuid(guid);
                if (rechteck != null)
                {
                    if (rechteck.IdList != null)
                    {
                        return rechteck;
                    }
                }
            }
            return rechteck;
        }

        /// <summary>
        /// Adds Reststueck from currentPlan to the end of the list when automaticPlanCount is set,
        /// else for currentPlan alone, then subtracts offset. Example: Reststueck 3, 2, 5,
        /// currentPlan 1, automatic, offset 1 give 2 + 5 - 1 = 6. A null list or out-of-range plan
        /// yields -offset.
        /// </summary>
        public int GetCountOfPlates(int currentPlan, bool automaticPlanCount, int offset)
        {
            int countOfPlates = 0;
            if (PlanList != null && currentPlan < PlanList.Count)
            {
                int lastPlan = automaticPlanCount ? PlanList.Count : currentPlan + 1;
                for (int i = currentPlan; i < lastPlan; i++)
                {
                    var plan = PlanList[i];
                    if (plan != null && plan.Plattendaten != null)
                    {
                        countOfPlates += plan.Plattendaten.Reststueck;
                    }
                }
            }

            return countOfPlates - offset;
        }

        /// <summary>
        /// Every branch of the first loop pass returns, so only the plan at currentPlan is ever
        /// inspected: false if it is missing, has no panel data or no remaining pieces, or if
        /// offset uses up its whole stack; true otherwise.
        /// </summary>
        public bool CanFeedProcessed(int currentPlan, bool automaticPlanCount, int offset)
        {
            if (PlanList != null && currentPlan < PlanList.Count)
            {
                int lastPlan = automaticPlanCount ? PlanList.Count : currentPlan + 1;
                for (int i = currentPlan; i < lastPlan; i++)
                {
                    var plan = PlanList[i];
                    if (plan != null && plan.Plattendaten != null && plan.Plattendaten.Reststueck > 0)
                    {
                        int rest = plan.Plattendaten.Reststueck;
                        int stapel = plan.Plattendaten.Stapel;
                        if (i == currentPlan && offset > 0)
                        {
                            stapel -= offset;
                            if (stapel <= 0)
                                return false;
                        }

                        if (rest >= stapel)
                            return true;
                        else if (rest > 0)
                            return true;
                    }
                    else
                        return false;
                }
            }

            return false;
        }

        public void Save(string delimiter, string pathName = "")
        {
            // True when no plan has remaining pieces, which includes an empty PlanList.
            bool resthinten = true;
            foreach (IPlan plan in PlanList)
            {
                if (plan.Plattendaten.Reststueck > 0)
                    resthinten = false;
            }

            
            string filename = this.Info.FilePath;
            try
            {
                string sourcePath = Path.GetFullPath(@filename);
                bool multifeedStatusEnabled = false;
                Messenger.Default.Send<GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>>(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<bool>("GetMultiFeedStatus", (value) => (multifeedStatusEnabled) = value));
                // With multi-feed enabled, the file is always written back to its own full path.
                if (!multifeedStatusEnabled)
                {
                    if (resthinten)
                    {
                        string destinationPath = "";
                        Messenger.Default.Send<GalaSoft.MvvmLight.Messaging.NotificationMessageAction<string>>(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<string>("GetPlanProcessFileFinishedFolder", (value) => (destinationPath) = value));
                        // The copy to the finished folder runs before the write below, so it
                        // carries the file content from before this save; the write then still
                        // goes to the original path.
                        FileAccess.CopyFile(@sourcePath, destinationPath);
                    }
                    else
                    {
                        // A non-empty pathName only keeps the write at the original path; its
                        // value is never used as a destination.
                        if (pathName == "")
                        {
                            // The recipient replaces sourcePath with the working folder, and the
                            // file name is appended to it.
                            Messenger.Default.Send<GalaSoft.MvvmLight.Messaging.NotificationMessageAction<string>>(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<string>("GetPlanProcessFileWorkingFolder", (value) => (sourcePath) = value));
                            filename = Path.GetFileName(filename);
                            if (filename != null)
                            {
                                sourcePath = Path.Combine(sourcePath, filename);
                            }

                        }
                    }
                }
                // Unit "I" makes every written value inch-based.
                bool ToInch = Info.Unit == "I" ? true : false;
                this.WriteToFile(delimiter, sourcePath, ToInch);
            }
            catch (Exception ex)
            {
                // Any exception, including those not caught in WriteToFile, is logged here and not
                // rethrown, so callers cannot see a failed save.
                Loggers.GetLoggerFor(typeof(Plaene)).Error.Write("Exception [{0}] Save file - GetFullPath: [{1}]".FormatWith(ex.ToString(), filename));
            }
        }


        private void WriteToFile(string delimiter, string filename, bool toInch)
        {
            try
            {
                // Starts from default axis settings, replaced if a recipient of "GetSawAxisData"
                // answers.
                SawAxisConfigs sawAxisData = new SawAxisConfigs();
                Messenger.Default.Send<GalaSoft.MvvmLight.Messaging.NotificationMessageAction<SawAxisConfigs>>(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<SawAxisConfigs>("GetSawAxisData", (value) => (sawAxisData) = value));
                // StreamWriter with a path creates the file or overwrites an existing one.
                using (StreamWriter writer = new StreamWriter(filename))
                {
                    writer.WriteLine(this.Info.ToString(delimiter));
                    // Component lines follow the dictionary's enumeration order.
                    foreach (var item in Components)
                    {
                        writer.WriteLine(item.Value.ToString(delimiter, toInch));
                    }

                    if (CrossSawAxisValues != null)
                    {
                        // The cross-saw line is written only when any of the first three saw axes
                        // is enabled; Items must hold at least three entries.
                        if (sawAxisData.Items[0].Enable || sawAxisData.Items[1].Enable || sawAxisData.Items[2].Enable)
                        {
                            writer.WriteLine(CrossSawAxisValues.ToString(delimiter, toInch));
                        }
                    }

                    // Each plan returns its own lines, written after the header, components and
                    // cross-saw values.
                    foreach (IPlan item in PlanList)
                    {
                        foreach (string written in item.Save(delimiter, toInch))
                        {
                            writer.WriteLine(written);
                        }
                    }

                    writer.Close();
                }
            }
            catch (ArgumentNullException ex)
            {
                // Only these I/O and argument exceptions are logged here; any other exception
                // reaches the handler in Save.
                Loggers.GetLoggerFor(typeof(Plaene)).Error.Write("Exception [{0}] WriteToFile: [{1}]".FormatWith(ex.ToString(), filename));
            }
            catch (ArgumentException ex)
            {
                Loggers.GetLoggerFor(typeof(Plaene)).Error.Write("Exception [{0}] WriteToFile: [{1}]".FormatWith(ex.ToString(), filename));
            }
            catch (System.Security.SecurityException ex)
            {
                Loggers.GetLoggerFor(typeof(Plaene)).Error.Write("Exception [{0}] WriteToFile: [{1}]".FormatWith(ex.ToString(), filename));
            }
            catch (UnauthorizedAccessException ex)
            {
                Loggers.GetLoggerFor(typeof(Plaene)).Error.Write("Exception [{0}] WriteToFile: [{1}]".FormatWith(ex.ToString(), filename));
            }
            catch (PathTooLongException ex)
            {
                Loggers.GetLoggerFor(typeof(Plaene)).Error.Write("Exception [{0}] WriteToFile: [{1}]".FormatWith(ex.ToString(), filename));
            }
            catch (DirectoryNotFoundException ex)
            {
                Loggers.GetLoggerFor(typeof(Plaene)).Error.Write("Exception [{0}] WriteToFile: [{1}]".FormatWith(ex.ToString(), filename));
            }
            catch (IOException ex)
            {
                Loggers.GetLoggerFor(typeof(Plaene)).Error.Write("Exception [{0}] WriteToFile: [{1}]".FormatWith(ex.ToString(), filename));
            }
        }
    }
}
