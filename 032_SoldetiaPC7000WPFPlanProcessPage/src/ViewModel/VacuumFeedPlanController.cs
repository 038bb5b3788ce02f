using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    /// <summary>
    /// Vacuum feed from the loaded plans: each stack of the plans becomes one feed to its MA205
    /// place (1..placeCount).
    /// </summary>
    public class VacuumFeedPlanController : FeedBaseController
    {
        public VacuumFeedPlanController(IWorkFlowService workFlowService, PlanProcessPageViewModel parentViewModel, bool vacuumFeedTurnPlate, bool fromManualCuttingPlans, int placeCount)
            : base(workFlowService, parentViewModel, vacuumFeedTurnPlate, fromManualCuttingPlans, placeCount)
        {
        }

        public override int AddWorkItem(IPlaene plans, int currentPlan, bool automaticPlanCount, int vacuumStack)
        {
            if (plans == null) return WorkItems.Count;
            return AddWorkItem(new PlanWorkItem(plans, currentPlan, automaticPlanCount, vacuumStack, PlaceCount, VacuumFeedTurnPlate, WorkFlowService));
        }
    }
}
