using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    /// <summary>
    /// States of a lifting table feed as the page sees them.
    /// </summary>
    public static class LiftingTableObserver
    {
        /// <summary>
        /// A work item queued while the feed loop runs waits here until the UI releases it.
        /// </summary>
        public const BaseWorkItem.State StateWaitForUIParam = BaseWorkItem.State.Idle;
    }

    /// <summary>
    /// Lifting table feed from the loaded plans, one stack per feed.
    /// </summary>
    public class LiftingTablePlanController : FeedBaseController
    {
        public LiftingTablePlanController(IWorkFlowService workFlowService, PlanProcessPageViewModel parentViewModel, bool vacuumFeedTurnPlate, bool fromManualCuttingPlans)
            : base(workFlowService, parentViewModel, vacuumFeedTurnPlate, fromManualCuttingPlans, 1)
        {
        }

        public override int AddWorkItem(IPlaene plans, int currentPlan, bool automaticPlanCount, int vacuumStack)
        {
            if (plans == null) return WorkItems.Count;
            return AddWorkItem(new LiftingTableWorkItem(plans, currentPlan, automaticPlanCount, VacuumFeedTurnPlate, WorkFlowService));
        }
    }
}
