/*
 * Carries old and new plans into IDoublePlansDialogService's open and create calls.
 */
namespace Soldetia.PC7000.UIService.Interface
{
    using Soldetia.PC7000.Model.PlanProcessModel;

    public class DoublePlansDialogParam
    {
        public Plaene OldPlans;
        public Plaene NewPlans;
    }
}
