using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
    
namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    /// <summary>
    /// The LiftingTableWorkItem.
    /// </summary>
    public class LiftingTableWorkItem : BaseWorkItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LiftingTableWorkItem"/> class.
        /// </summary>
        public LiftingTableWorkItem(IPlaene plans, int currentPlan, bool automaticPlanCount, bool turnPlate, IWorkFlowService workFlowService) : base(workFlowService)
        {
            // Trigger for next pallet
            Machine.Configure(State.Idle)
                .OnEntry(t => this.OnEntryIdle())
                .OnExit(t => this.OnExitIdle())
                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed) // Call wait for feed
                .Permit(Trigger.Cancel, State.Cancel);

            // Wait for next pallet
            Machine.Configure(State.WaitForFeed)
                .OnEntry(t => this.OnEntryWaitForFeed())
                .OnExit(t => this.OnExitWaitForFeed())
                .Permit(Trigger.CallProcessFeed, State.ProcessFeed) // Call process feed event
                .Permit(Trigger.Cancel, State.Cancel);

            // Feed On, wait for pallet
            Machine.Configure(State.ProcessFeed)
                .OnEntry(t => this.OnEntryProcessFeed())
                .OnExit(t => this.OnExitProcessFeed())
                .Permit(Trigger.CallDoneFeed, State.DoneFeed) // Call done feed event
                .Permit(Trigger.CancelFeed, State.CancelFeed) // Call cancel feed event
                .Permit(Trigger.Cancel, State.Cancel);

            // Feed Off, wait for pallet unlocked
            Machine.Configure(State.DoneFeed)
                .OnEntry(t => this.OnEntryDoneFeed())
                .OnExit(t => this.OnExitDoneFeed())
                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed) // Call wait for feed
                .Permit(Trigger.CancelFeed, State.CancelFeed) // Call cancel feed event
                .Permit(Trigger.Cancel, State.Cancel);

            // Cancel Lifting Table
            Machine.Configure(State.Cancel)
                .OnEntry(t => this.OnEntryCancel())
                .OnExit(t => this.OnExitCancel())
                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed) // Call wait for feed
                .Permit(Trigger.CallIdle, State.Idle)
                .PermitReentry(Trigger.Cancel);

            // Cancel Lifting Table
            Machine.Configure(State.CancelFeed)
                .OnEntry(t => this.OnEntryCancelFeed())
                .OnExit(t => this.OnExitCancelFeed())
                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed) // Call wait for feed
                .Permit(Trigger.CallIdle, State.Idle)
                .PermitReentry(Trigger.CancelFeed);

            // Without plans, no feed params are queued and the state machine is only configured.
            if (plans != null)
            {
                // In automatic mode all plans from currentPlan to the end are queued. Otherwise
                // only currentPlan is queued.
                var plansCount = automaticPlanCount ? plans.PlanList.Count : currentPlan + 1;
                for (var idx = currentPlan; idx < plansCount; idx++)
                {
                    var plan = plans.PlanList[idx];
                    // Plans with no remaining plates are skipped, so finished plans add no feed
                    // params.
                    if (plan != null && plan.Plattendaten != null && plan.Plattendaten.Reststueck > 0)
                    {
                        var countNotProcessed = plan.Plattendaten.Reststueck;
                        var countStackTotal = plan.Plattendaten.SollStueck;
                        var countStackOnePack =  plan.Plattendaten.Stapel;
                        var plateWidth = plan.Plattendaten.Breite;
                        var plateLength = plan.Plattendaten.Laenge;
                        var plateThickness = plan.Plattendaten.Dicke;
                        // The turnPlate argument is replaced for each plan: a plate is turned
                        // whenever it is wider than it is long.
                        turnPlate = plateWidth > plateLength;
                        Loggers.GetLoggerFor(typeof (LiftingTableWorkItem)).Info.Write("Add Plan Nr: [{0}] to workitem: Rest={1} Soll={2} Stapel={3}".FormatWith(idx, countNotProcessed, countStackTotal, plan.Plattendaten.Stapel));
                        // Full stacks are queued while the remaining count covers one stack, and
                        // any smaller remainder becomes a final partial stack. For example,
                        // remaining 25 with stack 10 gives 10 (leftover 15), then 10 (leftover 5),
                        // then 5 (leftover 0). A stack size of 0 skips the loop and queues all
                        // remaining plates in one stack.
                        while (countStackOnePack > 0 && countNotProcessed >= countStackOnePack)
                        {
                            if (countStackOnePack > 0)
                            {
                                AddParam(plateLength, plateWidth, plateThickness, countStackOnePack, countNotProcessed - countStackOnePack, turnPlate);
                            }
                            countStackOnePack = plan.Plattendaten.Stapel;
                            countNotProcessed -= countStackOnePack;
                        }
                        if (countNotProcessed > 0)
                        {
                            AddParam(plateLength, plateWidth, plateThickness, countNotProcessed, 0, turnPlate);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add params to the flow logic. 
        /// </summary>
        /// <param name="length">The plate length. (mm)</param>
        /// <param name="width">The plate width. (mm)</param>
        /// <param name="thickness">The plate thickness. (mm)</param>
        /// <param name="stackCount">The count of stacks.</param>
        /// <param name="leftOver">The number of plates left.</param>
        /// <param name="turnPlate"> True if the plate should be turned.</param>
        /// <param name="notTurnBack"> True no turn back even if current plate was turned.</param>
        /// <param name="useSliderLength"> Use slider length as restriction value for lifting table stop.</param>
        /// <returns>Created param.</returns>
        public LiftingTableFeedParam AddParam(double length, double width, double thickness, int stackCount, int leftOver, bool turnPlate, bool notTurnBack = true, bool useSliderLength = false)
        {
            // The stack height is the plate thickness times the number of plates, for example 19
            // mm x 10 = 190 mm.
            var param = new LiftingTableFeedParam(length, width, thickness, thickness * stackCount, stackCount, leftOver,
                turnPlate, notTurnBack, useSliderLength);
            Params.Add(param);
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("Add LiftingTableFeedParam[{0}]: {1}".FormatWith(Params.Count - 1, param.ToString()));
            return param;
        }

        /// <summary>
        /// Occurs when entering the Idle state.
        /// </summary>
        private void OnEntryIdle()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnEntryIdle");
        }

        /// <summary>
        /// Occurs when exiting the Idle state.
        /// </summary>
        private void OnExitIdle()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnExitIdle");
        }

        /// <summary>
        /// Occurs when entering the WaitForFeed state.
        /// </summary>
        private void OnEntryWaitForFeed()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnEntryWaitForFeed");
        }

        /// <summary>
        /// Occurs when exiting the WaitForFeed state.
        /// </summary>
        private void OnExitWaitForFeed()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnExitWaitForFeed");
        }

        /// <summary>
        /// Occurs when entering the ProcessFeed state.
        /// </summary>
        private void OnEntryProcessFeed()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnEntryProcessFeed");
            // The first queued param is taken and removed before it is handed to the workflow
            // service, so each stack is fed only once. With an empty queue, entering ProcessFeed
            // sends nothing.
            if (CountOfParams > 0 && WorkFlowService != null)
            {
                var param = GetParam(0);
                if (param != null)
                {
                    var feedParams = (new FeedParams {param});
                    RemoveParam(0);
                    WorkFlowService.FeedSetParams(feedParams);
                }
            }
        }

        /// <summary>
        /// Occurs when exiting the ProcessFeed state.
        /// </summary>
        private void OnExitProcessFeed()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnExitProcessFeed");
        }

        /// <summary>
        /// Occurs when entering the DoneFeed state.
        /// </summary>
        private void OnEntryDoneFeed()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnEntryDoneFeed");
        }

        /// <summary>
        /// Occurs when exiting the DoneFeed state.
        /// </summary>
        private void OnExitDoneFeed()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnExitDoneFeed");
        }

        /// <summary>
        /// Occurs when entering the Cancel state.
        /// </summary>
        private void OnEntryCancel()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnEntryCancel");
            // Both cancel states stop the lifting table on entry. Because they permit re-entry, a
            // repeated cancel trigger runs the stop again.
            if (WorkFlowService != null)
            {
                WorkFlowService.LiftingTableStop();
            }
        }

        /// <summary>
        /// Occurs when exiting the Cancel state.
        /// </summary>
        private void OnExitCancel()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnExitCancel");
        }

        /// <summary>
        /// Occurs when entering the CancelFeed state.
        /// </summary>
        private void OnEntryCancelFeed()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnEntryCancelFeed");
            if (WorkFlowService != null)
            {
                WorkFlowService.LiftingTableStop();
            }
        }

        /// <summary>
        /// Occurs when exiting the CancelFeed state.
        /// </summary>
        private void OnExitCancelFeed()
        {
            Loggers.GetLoggerFor(typeof(LiftingTableWorkItem)).Info.Write("OnExitCancelFeed");
        }
    }
}
