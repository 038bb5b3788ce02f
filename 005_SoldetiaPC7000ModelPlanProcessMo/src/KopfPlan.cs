using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Head plan: a separating cut (MA600 or MA700) splits the board into a cross or length head
    /// and the main plan, which the file's MA300 strips fill.
    /// </summary>
    public class KopfPlan : Plan
    {
        public KopfPlan()
        {
            Hauptplan = new HauptPlan();
        }

        public KopfPlan(IPlan p) : base(p)
        {
            if (Hauptplan == null)
                Hauptplan = new HauptPlan();
        }
    }
}
