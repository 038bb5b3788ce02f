/*
 * Holds three cross-saw axis positions, each with an enabled flag, and renders them as text, with
 * positions optionally in inches. IPlaene keeps one as CrossSawAxisValues.
 */
namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    public interface IQuersaegeDaten
    {
        double CrossSawAxis1 { get; set; }
        double CrossSawAxis2 { get; set; }
        double CrossSawAxis3 { get; set; }
        bool CrossSawAxis1Enabled { get; set; }
        bool CrossSawAxis2Enabled { get; set; }
        bool CrossSawAxis3Enabled { get; set; }
        string sCrossSawAxis1(bool toInch);
        string sCrossSawAxis2(bool toInch);
        string sCrossSawAxis3(bool toInch);

        string sCrossSawAxis1Enabled();
        string sCrossSawAxis2Enabled();
        string sCrossSawAxis3Enabled();
        string ToString(string d,bool toInch=false);
    }
}
