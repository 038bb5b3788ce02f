using System.Collections.Concurrent;
using GalaSoft.MvvmLight.Threading;
using Soldetia.Shared.Common;

using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
  /// <summary>
  /// Represents the robot feed depended production workflow.
  /// </summary>
  public class RobotFeedPlanController : FeedBaseController
    {
        /// <inheritdoc cref="BaseController.BaseController" />
        /// <param name="workFlowService">Service to be used to access the system's plc communication</param>
        /// <param name="parentViewModel">Parent ViewModel</param>
        /// <param name="vacuumFeedTurnPlate">.</param>
        /// <param name="fromManualCuttingPlans">.</param>
        public RobotFeedPlanController(IWorkFlowService workFlowService, PlanProcessPageViewModel parentViewModel, bool vacuumFeedTurnPlate, bool fromManualCuttingPlans) : base(workFlowService, parentViewModel, vacuumFeedTurnPlate, fromManualCuttingPlans, 1)
        {
        }


        /// <inheritdoc cref="WorkFlow.BaseController.AddWorkItem" />
        /// <summary>Adds a new work item to the workflow</summary>
        /// <param name="plans">The list of plans to process</param>
        /// <param name="currentPlan">.</param>
        /// <param name="automaticPlanCount">.</param>
        /// <param name="vacuumStack">.</param>
        public override int AddWorkItem(IPlaene plans, int currentPlan, bool automaticPlanCount, int vacuumStack)
        {
            var result = this.WorkItems.Count;
            if (plans != null)
            {
                // The robot item gets the controller's turn-plate flag, and the vacuumStack
                // argument is not used.
                RobotFeedWorkItem item = new RobotFeedWorkItem(plans, currentPlan, automaticPlanCount, this.VacuumFeedTurnPlate, WorkFlowService);
                result = AddWorkItem(item);
            }

            return result;
        }

        /// <summary>
        /// Does the workflow.
        /// </summary>
        protected override void DoWorkflow()
        {
            for (int i = 0; i < this.WorkItems.Count; i++)
            {
                switch (this.CurrentState(i))
                {
                    case BaseWorkItem.State.Idle:
                        break;

                    case BaseWorkItem.State.WaitForFeed:
                        // Progress depends on vacuum feed being enabled, even for the robot
                        // loader.
                        if (ParentViewModel.VacuumFeedEnable)
                        {
                            this.ProcessFeed(i);
                        }

                        break;

                    case BaseWorkItem.State.ProcessFeed:
                        // Completion waits on LoadingStackBuild; the robot controller never
                        // touches the feed display here.
                        if (ParentViewModel.LoadingStackBuild)
                        {
                            this.DoneFeed(i);
                        }

                        break;

                    case BaseWorkItem.State.DoneFeed:
                        // Staying in DoneFeed until the stack is taken off keeps the next feed
                        // from starting on the same stack.
                        if (!ParentViewModel.LoadingStackBuild)
                        {
                            if (this.WorkItems[i].CountOfParams > 0)
                            {
                                // If the feed is validated but not if the workflow has finished wait for the next vacuum feed
                                this.WaitForFeed(i);
                            }
                            else
                            {
                                // If validation has been done and the workflow is done remove the item
                                this.RemoveWorkItem(0);
                            }
                        }

                        break;

                    case BaseWorkItem.State.Cancel:
                        // Cancel drops the first item, while CancelFeed removes item i.
                        this.RemoveWorkItem(0);
                        break;
                    case BaseWorkItem.State.CancelFeed:
                        this.RemoveWorkItem(i);
                        break;
                }
            }
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        public override void Terminate()
        {
            Loggers.GetLoggerFor(typeof(RobotFeedPlanController)).Info.Write("Terminate");
            base.Terminate();
            // Refreshes the plate count display after the base shutdown.
            ParentViewModel.UpdateProperty("PlatesOnTable");
        }
    }
}
