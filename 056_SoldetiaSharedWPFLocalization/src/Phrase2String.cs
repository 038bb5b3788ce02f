using System.Globalization;

namespace Soldetia.Shared.WPF.Localization
{
    /// <summary>
    /// Short forms of <see cref="Localization.GetLocalizedString(string, string, CultureInfo)"/>.
    /// </summary>
    public static class Phrase2String
    {
        public static string GetString(string key)
        {
            return Localization.Instance.GetLocalizedString(key, null, null);
        }

        public static string GetString(string key, string defaultText)
        {
            return Localization.Instance.GetLocalizedString(key, defaultText, null);
        }

        public static string GetString(string key, string defaultText, CultureInfo culture)
        {
            return Localization.Instance.GetLocalizedString(key, defaultText, culture);
        }
    }

    public static class Phrase2StringExtensions
    {
        /// <summary>
        /// The phrase's text in the current culture, as <see cref="Phrase2String.GetString(string)"/>.
        /// </summary>
        public static string GetString(this string key)
        {
            return Phrase2String.GetString(key);
        }
    }
}
