/*
 * Drives the feed workflow for multiple loaders as a polled state machine over the base class's
 * work items. AddWorkItem wraps a plan list in a MultiFeedWorkItem and queues it. Each DoWorkflow
 * pass reads every item's state and advances it using two parent flags: VacuumFeedEnable starts a
 * feed, and LoadingStackBuild rising and then falling completes it. The UI-facing state on the
 * parent view model (active feed list, parameter index and count, plates on table) is changed only
 * through DispatcherHelper, so updates made from a worker thread run on the UI thread.
 */
using System.Collections.Concurrent;
using GalaSoft.MvvmLight.Threading;
using Soldetia.Shared.Common;

using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;


namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
  /// <summary>
  /// Represents the plan loader depended production workflow for multi loaders.
  /// </summary>
  public class MultiFeedPlanController : FeedBaseController
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiFeedPlanController"/> class.
        /// </summary>
        /// <param name="workFlowService">Service to be used to access the system's plc communication</param>
        /// <param name="parentViewModel">Parent ViewModel</param>
        /// <param name="vacuumFeedTurnPlate">.</param>
        /// <param name="fromManualCuttingPlans">.</param>
        public MultiFeedPlanController(IWorkFlowService workFlowService, PlanProcessPageViewModel parentViewModel, bool vacuumFeedTurnPlate, bool fromManualCuttingPlans) : base(workFlowService, parentViewModel, vacuumFeedTurnPlate, fromManualCuttingPlans, 1)
        {
        }

        /// <summary>
        /// Adds a new work item to the workflow
        /// </summary>
        /// <param name="plans">The list of plans to process</param>
        /// <param name="currentPlan">.</param>
        /// <param name="automaticPlanCount">.</param>
        /// <param name="vacuumStack">.</param>
        /// <returns>The Id of the new item.</returns>
        public override int AddWorkItem(IPlaene plans, int currentPlan, bool automaticPlanCount, int vacuumStack)
        {
            // With null plans nothing is queued, and the current item count is returned. With two
            // items already queued, the result is 2.
            var result = this.WorkItems.Count;
            if (plans != null)
            {
                MultiFeedWorkItem item = new MultiFeedWorkItem(plans, currentPlan, automaticPlanCount, vacuumStack, WorkFlowService);
                // Uses the base overload, whose return value this method passes on as the new
                // item's Id.
                result = AddWorkItem(item);

            }
            return result;
        }

        /// <summary>
        /// Does the workflow.
        /// </summary>
        protected override void DoWorkflow()
        {
            // The count is read again on every iteration, so removals made inside this loop
            // shorten it at once.
            for (int i = 0; i < this.WorkItems.Count; i++)
            {
                switch (this.CurrentState(i))
                {
                    case BaseWorkItem.State.Idle:
                        // CheckBeginInvokeOnUI runs the action at once on the UI thread and
                        // otherwise queues it. Params.Count inside the lambda is therefore read
                        // when the lambda runs, which may be after this pass has moved on.
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            ParentViewModel.ParamsSelectedIndex = 0;
                        });
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            ParentViewModel.ParamsCount = Params.Count;
                        });
                        break;

                    case BaseWorkItem.State.WaitForFeed:
                        // The item stays in WaitForFeed, re-checked on every pass, until the
                        // parent reports the vacuum feed enabled.
                        if (ParentViewModel.VacuumFeedEnable)
                        {
                            ProcessFeed(i);
                            if (ActiveFeedParam != null)
                            {
                                // The lambda reads this.ActiveFeedParam when it runs on the UI
                                // thread, not at the null check above.
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    ParentViewModel.ActiveFeedParams.Clear();
                                    ParentViewModel.ActiveFeedParams.Add(this.ActiveFeedParam);
                                    ParentViewModel.IsActiveFeed = true;
                                });
                            }
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                ParentViewModel.ParamsSelectedIndex = 0;
                                ParentViewModel.ParamsCount = Params.Count;
                                // Asks the parent to refresh MultiFeedEnable so the UI follows the
                                // state change without waiting for another trigger.
                                ParentViewModel.UpdateProperty("MultiFeedEnable");//realtime ui update
                            });
                        }
                        break;

                    case BaseWorkItem.State.ProcessFeed:
                        // The feed counts as done only once LoadingStackBuild turns true. The
                        // active feed display is cleared before the item moves on.
                        if (ParentViewModel.LoadingStackBuild)
                        {
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                ParentViewModel.ActiveFeedParams.Clear();
                                ParentViewModel.IsActiveFeed = false;
                            });
                            DoneFeed(i);
                        }
                        break;

                    case BaseWorkItem.State.DoneFeed:
                        {
                            // This second half of the handshake waits for LoadingStackBuild to
                            // fall again, so each feed needs one full rise and fall of the flag.
                            if (!ParentViewModel.LoadingStackBuild)
                            {
                                // Remaining parameters send the same item back to WaitForFeed for
                                // another cycle. With none left, the item is finished.
                                if (this.WorkItems[i].CountOfParams > 0)
                                {
                                    // If the feed is validated but not if the workflow has finished wait for the next vacuum feed
                                    WaitForFeed(i);
                                }
                                else
                                {
                                    // if validation has been done and the workflow is done remove the item
                                    RemoveWorkItem(0);
                                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                    {
                                        ParentViewModel.ActiveFeedParams.Clear();
                                        ParentViewModel.IsActiveFeed = false;
                                        ParentViewModel.UpdateProperty("MultiFeedEnable");//realtime ui update
                                    });
                                }
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    // Runs in both branches whenever the flag has fallen, so
                                    // plates on the table drop to 0 after each completed feed.
                                    ParentViewModel.PlatesOnTable = 0;
                                });

                            }
                        }
                        break;

                    case BaseWorkItem.State.Cancel:
                        // Unlike CancelFeed, which removes the item at i, Cancel removes the first
                        // item in the list.
                        RemoveWorkItem(0);
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            ParentViewModel.ActiveFeedParams.Clear();
                            ParentViewModel.IsActiveFeed = false;
                        });
                        break;
                    case BaseWorkItem.State.CancelFeed:
                        this.RemoveWorkItem(i);
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            ParentViewModel.ActiveFeedParams.Clear();
                            ParentViewModel.IsActiveFeed = false;
                        });
                        break;
                }

            }
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        public override void Terminate()
        {
            Loggers.GetLoggerFor(typeof(MultiFeedPlanController)).Info.Write("Terminate");
            base.Terminate();
            // Runs after base.Terminate so the parent refreshes PlatesOnTable against the state
            // left by termination.
            ParentViewModel.UpdateProperty("PlatesOnTable");

        }
    }
}
