/*
 * Holds four maintenance adjustment values as doubles, and the constructor applies SetDefault so a
 * new instance starts from the fixed defaults assigned there.
 */
namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class MaintenanceSettings : ISettings
    {
        public double SwitchOver { get; set; }

        public double SwitchOverNut { get; set; }

        public double PreSwitchOver { get; set; }

        public double SawOverhangCalibrateMass { get; set; }

        public MaintenanceSettings()
        {
            SetDefault();
        }

        #region Implementation of ISettings

        /// <summary>
        /// Overwrites all four values; none of them are range-checked here.
        /// </summary>
        public void SetDefault()
        {
            SwitchOver = 12;
            SwitchOverNut = 18;
            PreSwitchOver = 0.2;
            SawOverhangCalibrateMass = 10;
        }

        #endregion
    }
}
