using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Main plan: the board is ripped into strips (MA300) holding the MA3xx pieces.
    /// </summary>
    public class HauptPlan : Plan
    {
        public HauptPlan()
        {
        }

        public HauptPlan(IPlan p) : base(p)
        {
        }

        public void AddStreifen(HauptplanStreifen streifen)
        {
            base.AddStreifen(streifen);
        }
    }
}
