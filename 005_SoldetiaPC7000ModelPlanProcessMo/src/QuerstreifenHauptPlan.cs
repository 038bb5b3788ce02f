using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Main plan cut in cross strips (MA400) only, without a separating cut.
    /// </summary>
    public class QuerstreifenHauptPlan : Plan
    {
        public QuerstreifenHauptPlan()
        {
        }

        public QuerstreifenHauptPlan(IPlan p) : base(p)
        {
        }
    }
}
