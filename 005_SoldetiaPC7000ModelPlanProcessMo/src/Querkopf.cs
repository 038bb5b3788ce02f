using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Cross head of a head plan: the strips (MA400) across the board before the separating cut.
    /// </summary>
    public class Querkopf : Plan
    {
        public Querkopf()
        {
        }

        public Querkopf(IPlan p) : base(p)
        {
        }

        public void AddStreifen(QuerkopfStreifen streifen)
        {
            base.AddStreifen(streifen);
        }
    }
}
