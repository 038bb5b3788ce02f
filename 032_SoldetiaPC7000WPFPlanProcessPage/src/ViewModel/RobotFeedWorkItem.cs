/*
 * Splits the remaining pieces of one plan, or of every plan from the current one onward, into
 * robot feed parameter sets, each at most one stack, and queues them in Params. The constructor
 * wires the same feed state machine as the other work items in BaseWorkItem, then builds the queue
 * through AddParam. Each entry into ProcessFeed removes the head param and passes it to
 * FeedSetParams. Entering Cancel or CancelFeed calls VacuumFeedAbort. Unlike the multi-feed
 * version, leftOver here counts only pieces left within the same plan.
 */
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
    public class RobotFeedWorkItem : BaseWorkItem
    {
        public RobotFeedWorkItem(IPlaene plans, int currentPlan, bool automaticPlanCount, bool turnPlate, IWorkFlowService workFlowService)
            : base(workFlowService)
        {
            // Cycle is Idle -> WaitForFeed -> ProcessFeed -> DoneFeed -> WaitForFeed, using one
            // param per ProcessFeed entry. Cancel and CancelFeed permit reentry, so repeating them
            // aborts again, and they leave only to WaitForFeed or Idle.
            Machine.Configure(State.Idle).OnEntry(t => OnEntryIdle()).OnExit(t => OnExitIdle()).Permit((Trigger)BaseWorkItem.Trigger.CallWaitForFeed, (State)BaseWorkItem.State.WaitForFeed).Permit((Trigger)BaseWorkItem.Trigger.Cancel, (State)BaseWorkItem.State.Cancel);
            Machine.Configure(State.WaitForFeed).OnEntry(t => OnEntryWaitForFeed()).OnExit(t => OnExitWaitForFeed()).Permit((Trigger)BaseWorkItem.Trigger.CallProcessFeed, (State)BaseWorkItem.State.ProcessFeed).Permit((Trigger)BaseWorkItem.Trigger.Cancel, (State)BaseWorkItem.State.Cancel);
            Machine.Configure(State.ProcessFeed).OnEntry(t => OnEntryProcessFeed()).OnExit(t => OnExitProcessFeed()).Permit((Trigger)BaseWorkItem.Trigger.CallDoneFeed, (State)BaseWorkItem.State.DoneFeed).Permit((Trigger)BaseWorkItem.Trigger.CancelFeed, (State)BaseWorkItem.State.CancelFeed).Permit((Trigger)BaseWorkItem.Trigger.Cancel, (State)BaseWorkItem.State.Cancel);
            Machine.Configure(State.DoneFeed).OnEntry(t => OnEntryDoneFeed()).OnExit(t => OnExitDoneFeed())
                .Permit((Trigger)BaseWorkItem.Trigger.CallWaitForFeed, (State)BaseWorkItem.State.WaitForFeed)
                .Permit((Trigger)BaseWorkItem.Trigger.CancelFeed, (State)BaseWorkItem.State.CancelFeed)
                .Permit((Trigger)BaseWorkItem.Trigger.Cancel, (State)BaseWorkItem.State.Cancel);
            Machine.Configure(State.Cancel).OnEntry(t => OnEntryCancel()).OnExit(t => OnExitCancel())
                .Permit((Trigger)BaseWorkItem.Trigger.CallWaitForFeed, (State)BaseWorkItem.State.WaitForFeed)
                .Permit((Trigger)BaseWorkItem.Trigger.CallIdle, (State)BaseWorkItem.State.Idle)
                .PermitReentry((Trigger)BaseWorkItem.Trigger.Cancel);
            Machine.Configure(State.CancelFeed).OnEntry(t => OnEntryCancelFeed()).OnExit(t => OnExitCancelFeed())
                .Permit((Trigger)BaseWorkItem.Trigger.CallWaitForFeed, (State)BaseWorkItem.State.WaitForFeed)
                .Permit((Trigger)BaseWorkItem.Trigger.CallIdle, (State)BaseWorkItem.State.Idle)
                .PermitReentry((Trigger)BaseWorkItem.Trigger.CancelFeed);
            // Null plans leaves Params empty, though the state machine is still fully configured.
            if(plans != null)
            {
                // automaticPlanCount true queues every plan from currentPlan to the end of
                // PlanList; false queues only currentPlan, which must index an existing entry.
                int nMax = automaticPlanCount ? plans.PlanList.Count : currentPlan + 1;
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
                                // Materialart is read as an integer material code. Text that
                                // doesn't parse, or a null value, falls back to 1.
                                int color;
                                if (!int.TryParse(plan.Plattendaten.Materialart, out color))
                                    color = 1;
                                Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem)).Info.Write("Add Plan Nr: [{0}] to workitem: Rest={1} Soll={2} Stapel={3}".FormatWith(n,stueck,soll,plan.Plattendaten.Stapel));
                                // Worked example with Reststueck 25 and Stapel 10. It feeds 10
                                // (leftOver 15), leaves stueck at 15, feeds 10 (leftOver 5),
                                // leaves stueck at 5 and stops. The tail feeds 5 with leftOver 0.
                                // If the rest divides evenly, as with 20, stueck reaches 0 and no
                                // tail param is added. With Stapel 0 the loop is skipped.
                                while (stapelCount > 0 && stueck >= stapelCount)
                                {
                                    if (stapelCount > 
                                        0)
                                    {
                                        // leftOver is the count still left in this plan after this
                                        // stack, not a total across all plans.
                                        AddParam(color, length, width, thickness, stapelCount, stueck - stapelCount);
                                    }
                                    stapelCount = plan.Plattendaten.Stapel;
                                    stueck -= stapelCount;
                                }
                                // Any remainder smaller than one stack, or the whole rest when
                                // Stapel is 0, goes out as a final param whose leftOver is always
                                // 0.
                                if (stueck > 0)
                                {
                                    AddParam(color, length, width, thickness, stueck, 0);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends to the Params queue in feed order, logs the new index and returns the created
        /// param.
        /// </summary>
        public RobotFeedParam AddParam(int materialTyp, double length, double width, double thickness, int stackCount,
            int leftOver)
        {
            var item = new RobotFeedParam(materialTyp ,length, width, thickness, stackCount, leftOver);
            Params.Add(item);
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                    .Info.Write("Add RobotFeedParam[{0}]: {1}".FormatWith(Params.Count - 1, item.ToString()));
            return item;
        }

        private void OnEntryIdle()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnEntryIdle");
        }
        private void OnExitIdle()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnExitIdle");
        }
        private void OnEntryWaitForFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnEntryWaitForFeed");
        }
        private void OnExitWaitForFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnExitWaitForFeed");
        }
        /// <summary>
        /// Sends exactly one stack per entry. The head param is wrapped alone in a FeedParams set
        /// and removed from Params before FeedSetParams runs, so the next entry moves on to the
        /// following stack. An empty queue or a null service sends nothing.
        /// </summary>
        private void OnEntryProcessFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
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
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnExitProcessFeed");
        }
        private void OnEntryDoneFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnEntryDoneFeed");
        }
        private void OnExitDoneFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnExitDoneFeed");
        }
        /// <summary>
        /// Aborts the vacuum feed on every entry, including a reentering Cancel trigger. The queued
        /// params are left untouched.
        /// </summary>
        private void OnEntryCancel()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnEntryCancel");
            if (WorkFlowService != null)
            {
                WorkFlowService.VacuumFeedAbort();
            }
        }
        private void OnExitCancel()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnExitCancel");
        }
        /// <summary>
        /// Same abort as Cancel, reachable only from ProcessFeed or DoneFeed. WaitForFeed can then
        /// resume with the next queued param.
        /// </summary>
        private void OnEntryCancelFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnEntryCancelFeed");
            if (WorkFlowService != null)
            {
                WorkFlowService.VacuumFeedAbort();
            }
        }
        private void OnExitCancelFeed()
        {
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(RobotFeedWorkItem))
                .Info.Write("OnExitCancelFeed");
        }

    }
}
