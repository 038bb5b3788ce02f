using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.AddOn.Interface
{
    /// <summary>
    /// An optional extension of the plan-process cutting, found through composition
    /// (ApplicationServices.GetServices&lt;IAddon&gt;); the program runs unchanged when none is
    /// installed. The page picks one by the text its Identification returns.
    /// </summary>
    public interface IAddon
    {
        /// <summary>
        /// Name of the add-on, searched by the page for the maker of the attached system.
        /// </summary>
        string Identification();

        /// <summary>
        /// Called when the cutting workflow starts a plan command.
        /// </summary>
        void Start(ICommunicationService communicationService, PlanProcessCuttingWorkflowCommand cmd);

        /// <summary>
        /// Called for each item being cut; the workflow uses the result on the last item.
        /// </summary>
        bool OnCutting(BaseItem element, ICommunicationService communicationService, PlanProcessCuttingWorkflowCommand cmd);

        /// <summary>
        /// Called when the cutting workflow ends.
        /// </summary>
        void End(BaseItem element, ICommunicationService communicationService, PlanProcessCuttingWorkflowCommand cmd);

        /// <summary>
        /// The tag the page puts on the workflow item made from this cut.
        /// </summary>
        object GetTagForItem(ISchnitt cut);

        void RegisterOnChanged(IWorkFlowService workFlowService);

        void UnregisterOnChanged(IWorkFlowService workFlowService);
    }
}
