/*
 * Declares one call that adds properties to a given WorkFlowViewModel.
 */
namespace Soldetia.PC7000.BusinessLogic.Interface.WorkFlow
{
    public interface IWorkflowPropertiesService
    {
        void AddProperty(WorkFlowViewModel workflowViewModel);
    }
}
