using System.Collections.Generic;
using System.Globalization;

using EventHandler = System.EventHandler;

namespace Soldetia.Shared.Interfaces.Localization;

/// <summary>
/// Lists available cultures, switches the current one and looks up translated phrases.
/// </summary>
public interface ILocalizationService
{
    /// <summary>
    /// Raised after the culture changes, so views can reload their localized text.
    /// </summary>
    event EventHandler LanguageChanged;

    /// <summary>
    /// Gets the culture names.
    /// </summary>
    /// <value>
    /// The culture names.
    /// </value>
    IList<string> CultureNames { get; }

    /// <summary>
    /// Gets the culture file names.
    /// </summary>
    /// <value>
    /// The file culture file names.
    /// </value>
    IList<string> CultureFileNames { get; }

    /// <summary>
    /// Gets the culture infos.
    /// </summary>
    /// <value>
    /// The culture infos.
    /// </value>
    IEnumerable<CultureInfo> CultureInfos { get; }

    /// <summary>
    /// Gets the culture infos.
    /// </summary>
    void GetAllCulturesInfos();

    /// <summary>
    /// Changes the culture.
    /// </summary>
    /// <param name="cultureName">Name of the culture.</param>
    void ChangeCulture(string cultureName);

    /// <summary>
    /// Changes the culture.
    /// </summary>
    /// <param name="culture">The culture.</param>
    void ChangeCulture(CultureInfo culture);

    /// <summary>
    /// Gets the localized string.
    /// </summary>
    /// <param name="phrase">The phrase.</param>
    /// <param name="defaultValue">The default value.</param>
    string GetLocalizedString(string phrase, string defaultValue = null);
}
