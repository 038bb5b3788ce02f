using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Soldetia.Shared.Interfaces.Localization;

namespace Soldetia.Shared.WPF.Localization
{
    /// <summary>
    /// Looks up phrases in the language files that the setup installs in the LanguageFiles folder
    /// beside the program: per culture <c>&lt;culture&gt;.xml</c> and its <c>.Diagnose</c>,
    /// <c>.Messages</c> and <c>.Softkeys</c> files, each a list of
    /// <c>&lt;Phrase Key="…"&gt;text&lt;/Phrase&gt;</c> elements.
    /// </summary>
    public class Localization : ILocalizationService
    {
        private static readonly string[] FileParts = { "", ".Diagnose", ".Messages", ".Softkeys" };
        private static readonly Lazy<Localization> LazyInstance = new Lazy<Localization>(() => new Localization());

        private readonly string _languagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LanguageFiles");
        private readonly Dictionary<string, Dictionary<string, string>> _phrases = new Dictionary<string, Dictionary<string, string>>();
        private List<CultureInfo> _cultureInfos = new List<CultureInfo>();

        private Localization()
        {
            GetAllCulturesInfos();
            CurrentCultureInfo = _cultureInfos.FirstOrDefault(c => c.Name == CultureInfo.CurrentUICulture.Name)
                                 ?? _cultureInfos.FirstOrDefault()
                                 ?? CultureInfo.CurrentUICulture;
        }

        public static Localization Instance => LazyInstance.Value;

        public event EventHandler LanguageChanged;

        /// <summary>
        /// The English names of the installed cultures, e.g. "German (Germany)", as the language
        /// settings store them.
        /// </summary>
        public IList<string> CultureNames => _cultureInfos.Select(c => c.EnglishName).ToList();

        /// <summary>
        /// The base names of the installed language files, e.g. "de-DE".
        /// </summary>
        public IList<string> CultureFileNames => _cultureInfos.Select(c => c.Name).ToList();

        public IEnumerable<CultureInfo> CultureInfos => _cultureInfos;

        public CultureInfo CurrentCultureInfo { get; private set; }

        /// <summary>
        /// Reads the installed cultures from the names of the base language files.
        /// </summary>
        public void GetAllCulturesInfos()
        {
            var cultures = new List<CultureInfo>();
            if (Directory.Exists(_languagePath))
            {
                foreach (var name in Directory.GetFiles(_languagePath, "*.xml").Select(Path.GetFileNameWithoutExtension).Where(n => !n.Contains('.')).OrderBy(n => n))
                {
                    try
                    {
                        cultures.Add(CultureInfo.GetCultureInfo(name));
                    }
                    catch (CultureNotFoundException)
                    {
                    }
                }
            }
            _cultureInfos = cultures;
        }

        /// <summary>
        /// Switches to the installed culture with this English, display, native or file name.
        /// </summary>
        public void ChangeCulture(string cultureName)
        {
            ChangeCulture(_cultureInfos.FirstOrDefault(c => new[] { c.Name, c.EnglishName, c.DisplayName, c.NativeName }
                .Any(n => string.Equals(n, cultureName, StringComparison.OrdinalIgnoreCase))));
        }

        /// <summary>
        /// Switches to an installed culture and raises <see cref="LanguageChanged"/>; any other or the
        /// current culture changes nothing.
        /// </summary>
        public void ChangeCulture(CultureInfo culture)
        {
            if (culture == null || !_cultureInfos.Contains(culture) || culture.Equals(CurrentCultureInfo))
            {
                return;
            }
            CurrentCultureInfo = culture;
            LanguageChanged?.Invoke(this, EventArgs.Empty);
        }

        public string GetLocalizedString(string phrase, string defaultValue = null)
        {
            return GetLocalizedString(phrase, defaultValue, null);
        }

        /// <summary>
        /// The phrase's text in the culture (the current one if null). A phrase without entry gives
        /// the default text (itself looked up as a phrase), else the phrase itself.
        /// </summary>
        public string GetLocalizedString(string phrase, string defaultValue, CultureInfo culture)
        {
            var phrases = GetPhrases(culture ?? CurrentCultureInfo);
            if (phrase != null && phrases.TryGetValue(phrase, out var text))
            {
                return text;
            }
            if (defaultValue != null)
            {
                return phrases.TryGetValue(defaultValue, out text) ? text : defaultValue;
            }
            return phrase ?? string.Empty;
        }

        private Dictionary<string, string> GetPhrases(CultureInfo culture)
        {
            lock (_phrases)
            {
                if (!_phrases.TryGetValue(culture.Name, out var phrases))
                {
                    phrases = new Dictionary<string, string>();
                    foreach (var file in FileParts.Select(part => Path.Combine(_languagePath, culture.Name + part + ".xml")).Where(File.Exists))
                    {
                        foreach (var element in XDocument.Load(file).Root.Elements().Where(e => e.Attribute("Key") != null))
                        {
                            phrases[(string)element.Attribute("Key")] = element.Value;
                        }
                    }
                    _phrases[culture.Name] = phrases;
                }
                return phrases;
            }
        }
    }
}
