/*
 * Turns the remaining pieces of one plan, or of every plan from the current one onward, into a
 * queue of feed parameter sets, one per stack, and hands them to the workflow service one at a
 * time. The constructor first wires the feed state machine inherited from BaseWorkItem, then fills
 * Params through AddParam. Each entry into ProcessFeed takes the head of Params, removes it and
 * sends it with FeedSetParams. Entering Cancel or CancelFeed aborts the vacuum feed.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using Soldetia.Shared.WPF.ViewModel;
using Soldetia.Shared.Common.Extensions;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public class MultiFeedWorkItem : BaseWorkItem
    {
        /// <summary>
        /// Configures the state machine before building params, so the transitions exist even when
        /// plans is null and Params stays empty. platesOnTable only reduces the first plan's first
        /// stack.
        /// </summary>
        public MultiFeedWorkItem(IPlaene plans, int currentPlan, bool automaticPlanCount, int platesOnTable, IWorkFlowService workFlowService)
            : base(workFlowService)
        {
            // Normal cycle is Idle -> WaitForFeed -> ProcessFeed -> DoneFeed -> WaitForFeed, with
            // one param used per pass through ProcessFeed. Cancel is permitted from every state
            // configured here, while CancelFeed only from ProcessFeed and DoneFeed.
            Machine.Configure(State.Idle).OnEntry(t => OnEntryIdle()).OnExit(t => OnExitIdle()).Permit((Trigger)BaseWorkItem.Trigger.CallWaitForFeed, (State)BaseWorkItem.State.WaitForFeed).Permit((Trigger)BaseWorkItem.Trigger.Cancel, (State)BaseWorkItem.State.Cancel);
            Machine.Configure(State.WaitForFeed).OnEntry(t => OnEntryWaitForFeed()).OnExit(t => OnExitWaitForFeed()).Permit((Trigger)BaseWorkItem.Trigger.CallProcessFeed, (State)BaseWorkItem.State.ProcessFeed).Permit((Trigger)BaseWorkItem.Trigger.Cancel, (State)BaseWorkItem.State.Cancel);
            Machine.Configure(State.ProcessFeed).OnEntry(t => OnEntryProcessFeed()).OnExit(t => OnExitProcessFeed()).Permit((Trigger)BaseWorkItem.Trigger.CallDoneFeed, (State)BaseWorkItem.State.DoneFeed).Permit((Trigger)BaseWorkItem.Trigger.CancelFeed, (State)BaseWorkItem.State.CancelFeed).Permit((Trigger)BaseWorkItem.Trigger.Cancel, (State)BaseWorkItem.State.Cancel);
            Machine.Configure(State.DoneFeed).OnEntry(t => OnEntryDoneFeed()).OnExit(t => OnExitDoneFeed())
                .Permit((Trigger)BaseWorkItem.Trigger.CallWaitForFeed, (State)BaseWorkItem.State.WaitForFeed)
                .Permit((Trigger)BaseWorkItem.Trigger.CancelFeed, (State)BaseWorkItem.State.CancelFeed)
                .Permit((Trigger)BaseWorkItem.Trigger.Cancel, (State)BaseWorkItem.State.Cancel);
            // Both cancel states permit reentry on their own trigger, so a repeated cancel runs
            // OnEntryCancel, and with it VacuumFeedAbort, again instead of being rejected. They
            // leave only to WaitForFeed or Idle.
            Machine.Configure(State.Cancel).OnEntry(t => OnEntryCancel()).OnExit(t => OnExitCancel())
                .Permit((Trigger)BaseWorkItem.Trigger.CallWaitForFeed, (State)BaseWorkItem.State.WaitForFeed)
                .Permit((Trigger)BaseWorkItem.Trigger.CallIdle, (State)BaseWorkItem.State.Idle)
                .PermitReentry((Trigger)BaseWorkItem.Trigger.Cancel);
            Machine.Configure(State.CancelFeed).OnEntry(t => OnEntryCancelFeed()).OnExit(t => OnExitCancelFeed())
                .Permit((Trigger)BaseWorkItem.Trigger.CallWaitForFeed, (State)BaseWorkItem.State.WaitForFeed)
                .Permit((Trigger)BaseWorkItem.Trigger.CallIdle, (State)BaseWorkItem.State.Idle)
                .PermitReentry((Trigger)BaseWorkItem.Trigger.CancelFeed);
            // With null plans no params are queued, and ProcessFeed then sends nothing.
            if(plans != null)
            {
                string orderNumber = "";
                try
                {
                    // The order number is the plan file's name without folder or extension, for
                    // example "A123" for a path ending in "A123.plan". A name that Path rejects
                    // with ArgumentException is logged and replaced by "unknown".
                    orderNumber = Path.GetFileNameWithoutExtension(plans.Info.FileName);
                }
                catch (ArgumentException)
                {
                        Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem)).Info.Write("MA000 invalid filename in plan: [{0}]".FormatWith(plans.Info.FileName));
                        orderNumber = "unknown";
                }
                // When automaticPlanCount is true, every plan from currentPlan to the end of
                // PlanList is queued; otherwise only currentPlan is. currentPlan must be a valid
                // index into PlanList.
                int nMax = automaticPlanCount ? plans.PlanList.Count : currentPlan + 1;
                // The first pass totals the remaining pieces of all included plans. The second
                // pass subtracts each queued stack, so every param carries the count still to come
                // across all plans after it.
                int leftOver = 0;
                for (int n = currentPlan; n < nMax; n++)
                {
                    var plan = plans.PlanList[n];
                    if (plan != null)
                    {
                        if (plan.Plattendaten != null)
                        {
                            if (plan.Plattendaten.Reststueck > 0)
                            {
                                leftOver += plan.Plattendaten.Reststueck;
                            }
                        }
                    }
                }            
                for (int n = currentPlan; n < nMax; n++)
                {
                    var plan = plans.PlanList[n];
                    if (plan != null)
                    {
                        if (plan.Plattendaten != null)
                        {
                            if (plan.Plattendaten.Reststueck > 0)
                            {
                                int stueck = plan.Plattendaten.Reststueck;
                                int soll = plan.Plattendaten.SollStueck;
                                int stapelCount = plan.Plattendaten.Stapel;
                                double width = plan.Plattendaten.Breite;
                                double length = plan.Plattendaten.Laenge;
                                double thickness = plan.Plattendaten.Dicke;
                                string orderNumberUsed = orderNumber;
                                double vacuumPressure = plan.Techdaten.Ausrichter2;
                                string materialType = plan.Plattendaten.Materialart;
                                // Feed type 1 is kept unless Phasenparameter is present, valid and
                                // has Beschickungstyp enabled. If the parameters are valid but the
                                // type is disabled, a warning is logged and 1 is used.
                                int feedType = 1;
                                if (plan.Phasenparameter != null)
                                {
                                    if (plan.Phasenparameter.ParamsValid)
                                    {
                                        if (plan.Phasenparameter.Beschickungstyp.Enable)
                                        {
                                            feedType = plan.Phasenparameter.Beschickungstyp.Value;
                                            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem)).Info.Write("MA205 feedtype in plan: [{0}]".FormatWith(feedType));
                                        }
                                        else
                                        {
                                            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem)).Warning.Write("MA205 invalid feedtype in plan set default: [{0}]".FormatWith(feedType));

                                        }
                                    }
                                }
                                // Plates already on the feed table count toward the first stack of
                                // the first plan only. Its size and the overall leftOver both
                                // shrink by that number.
                                if (n == currentPlan) //is it the first plan
                                {
                                    if (platesOnTable > 0) // and are there plates on the feedtable
                                    {
                                        stapelCount -= platesOnTable;
                                        leftOver -= platesOnTable;
                                    }
                                }
                                Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem)).Info.Write("Add Plan Nr: [{0}] to workitem: Rest={1} Soll={2} Stapel={3} Auftragsnummer={4}".FormatWith(n, stueck, soll, plan.Plattendaten.Stapel, orderNumberUsed));
                                // Worked example with Reststueck 25, Stapel 10 and 3 plates on the
                                // table. stapelCount starts at 7 and leftOver at 22. The loop
                                // feeds 7 (leftOver 15), sets stueck to 15, feeds 10 (leftOver 5),
                                // sets stueck to 5 and stops. The tail below feeds 5 with leftOver
                                // 0, for 22 fed in all. stueck drops by a full Stapel after the
                                // shortened first stack because the table plates make up the rest
                                // of it.
                                while (plan.Plattendaten.Stapel > 0 && stueck >= stapelCount)
                                {
                                    // A first stack that the table plates reduced to zero or below
                                    // is not fed. The loop then moves on to full stacks.
                                    if (stapelCount > 
                                        0)
                                    {
                                        leftOver -= stapelCount;
                                        AddParam(feedType, length, width, thickness, stapelCount, leftOver, orderNumberUsed, materialType, vacuumPressure);
                                    }
                                    stapelCount = plan.Plattendaten.Stapel;
                                    stueck -= stapelCount;
                                }
                                // A partial stack is left once fewer than Stapel pieces remain.
                                // Plates on the table still cover part of it when the reduced
                                // first stack was never fed.
                                if (stapelCount < plan.Plattendaten.Stapel)
                                {
                                    // Example with Reststueck 5, Stapel 10 and 3 plates on the
                                    // table. The loop never runs because 5 < 7, so stueck drops by
                                    // 10 - 7 = 3 to 2, and 2 pieces are fed with leftOver 0.
                                    stueck -= plan.Plattendaten.Stapel - stapelCount;
                                }
                                // The tail holds whatever is below one full stack. With Stapel 0
                                // the loop never runs, so all of Reststueck, less any table plates
                                // for the first plan, goes out as one param.
                                if (stueck > 0)
                                {
                                    leftOver -= stueck;
                                    AddParam(feedType, length, width, thickness, stueck, leftOver, orderNumberUsed, materialType, vacuumPressure);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Appends to the shared Params queue in call order, which is also feed order, logs the new
        /// index and returns the created param.
        /// </summary>
        public MultiFeedParam AddParam(int feedType, double length, double width, double thickness, int stackCount,
            int leftOver, string orderNumber, string materialType, double vacuumPressure)
        {
            var item = new MultiFeedParam(feedType, length, width, thickness, stackCount, leftOver, orderNumber, materialType, vacuumPressure);
            Params.Add(item);
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                    .Info.Write("Add MultiFeedParam[{0}]: {1}".FormatWith(Params.Count - 1, item.ToString()));
            return item;
        }

        private void OnEntryIdle()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnEntryIdle");
        }
        private void OnExitIdle()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnExitIdle");
        }
        private void OnEntryWaitForFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnEntryWaitForFeed");
        }
        private void OnExitWaitForFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnExitWaitForFeed");
        }
        /// <summary>
        /// Consumes the queue head: the first param is wrapped alone in a FeedParams set and
        /// dropped from Params before FeedSetParams is called. Repeated entries therefore work
        /// through the stacks in the order AddParam queued them. With an empty queue or no service,
        /// the state is entered without any feed call.
        /// </summary>
        private void OnEntryProcessFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnEntryProcessFeed");
            if (CountOfParams > 0)
            {
                if (WorkFlowService != null)
                {
                    var param = GetParam(0);
                    if (param != null)
                    {
                        FeedParams paras = new FeedParams()
                        {
                            param
                        };
                        RemoveParam(0); // Remove the Param from the Params List befor you Start the Machine (bad behavior of machine)
                        WorkFlowService.FeedSetParams(paras);
                    }
                }
            }
        }
        private void OnExitProcessFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnExitProcessFeed");
        }
        private void OnEntryDoneFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnEntryDoneFeed");
        }
        private void OnExitDoneFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnExitDoneFeed");
        }
        /// <summary>
        /// Every entry, including reentry through a repeated Cancel trigger, calls VacuumFeedAbort.
        /// Params is left as it is.
        /// </summary>
        private void OnEntryCancel()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnEntryCancel");
            if (WorkFlowService != null)
            {
                WorkFlowService.VacuumFeedAbort();
            }
        }
        private void OnExitCancel()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnExitCancel");
        }
        /// <summary>
        /// Same abort as Cancel, but only reachable from ProcessFeed or DoneFeed. The state machine
        /// can go from here to WaitForFeed to continue with the next queued param.
        /// </summary>
        private void OnEntryCancelFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnEntryCancelFeed");
            if (WorkFlowService != null)
            {
                WorkFlowService.VacuumFeedAbort();
            }
        }
        private void OnExitCancelFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(MultiFeedWorkItem))
                .Info.Write("OnExitCancelFeed");
        }
    }
}
