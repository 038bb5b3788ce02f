/*
 * Remembers one file path for manual cutting plans; the constructor applies SetDefault, which sets
 * it to an empty string rather than null.
 */
namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class ManuelCuttingPlanSettings : ISettings
    {
        public string FilePathName { get; set; }

        public ManuelCuttingPlanSettings()
        {
            SetDefault();
        }

        #region Implementation of ISettings

        public void SetDefault()
        {
            FilePathName = string.Empty;
        }

        #endregion
    }
}
