/*
 * Declares setters that each take a value for a saw axis together with an enable flag.
 */
namespace Soldetia.PC7000.WPF.ViewModel
{
    public interface IControlSawAxisValues
    {
        void SetSawAxisLinealData(double value, bool enable);
        void SetSawAxis1Data(double value, bool enable);
        void SetSawAxis2Data(double value, bool enable);
    }
}
