/*
 * Stores the chosen culture as a display-style name; the constructor applies SetDefault so each
 * new instance starts with the default culture.
 */
namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class LanguageSettings : ISettings
    {
        public string CultureName { get; set; }

        public LanguageSettings()
        {
            SetDefault();
        }

        #region Implementation of ISettings

        public void SetDefault()
        {
            CultureName = "German (Germany)";
        }

        #endregion
    }
}
