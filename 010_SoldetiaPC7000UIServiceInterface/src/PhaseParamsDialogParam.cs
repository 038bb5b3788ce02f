/*
 * Wraps a single IPhasenparameter in a public field for dialog setup.
 */
namespace Soldetia.PC7000.UIService.Interface
{
    using Soldetia.PC7000.Model.Interface.PlanProcessModel;

    public class PhaseParamsDialogParam
    {
        public IPhasenparameter Phaseparam;
    }
}
