using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Length head of a head plan: the strips (MA605) beyond the separating cut.
    /// </summary>
    public class Laengskopf : Plan
    {
        public Laengskopf()
        {
        }

        public Laengskopf(IPlan p) : base(p)
        {
        }

        public void AddStreifen(LaengskopfStreifen streifen)
        {
            base.AddStreifen(streifen);
        }
    }
}
