/*
 * Exercises the localization singleton and the Phrase2String lookups. The tests cover switching
 * cultures by English name, the LanguageChanged event, fallbacks for missing phrases, and whether
 * every file-dialog filter phrase is a valid WinForms filter in German and in English.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Soldetia.Shared.WPF.Localization;
using Xunit;

namespace Soldetia.Tests.Localization
{
    public class LocalizationTests
    {
        [Fact]
        public void ChangeCultureSwitchesThePhrasesAndRaisesLanguageChanged()
        {
            // Instance is shared across the process, so the culture set here outlives the test;
            // the test leaves it on en-GB.
            var localization = Shared.WPF.Localization.Localization.Instance;
            // The language settings store the culture under its English name.
            localization.ChangeCulture("German (Germany)");
            Assert.Equal("Ein", Phrase2String.GetString("On", "Off", null));

            var raised = 0;
            // The handler is removed in finally so a failing assertion cannot leave it attached to
            // the singleton.
            EventHandler handler = (sender, e) => raised++;
            localization.LanguageChanged += handler;
            try
            {
                localization.ChangeCulture("English (United Kingdom)");
                localization.ChangeCulture("No Such Language");
            }
            finally
            {
                localization.LanguageChanged -= handler;
            }

            // Exactly one raise: the switch to en-GB counts, while the unknown name raises nothing
            // and leaves en-GB as the current culture.
            Assert.Equal(1, raised);
            Assert.Equal("en-GB", localization.CurrentCultureInfo.Name);
            Assert.Equal("On", Phrase2String.GetString("On", "Off", null));
            Assert.Contains("German (Germany)", localization.CultureNames);
        }

        [Fact]
        public void MissingPhraseFallsBackToTheDefaultTextElseTheKey()
        {
            // With no phrase and no default text, the key itself comes back.
            Assert.Equal("NoSuchPhrase", "NoSuchPhrase".GetString());
            // The expected "frei" shows that the default text "Free" is itself translated for
            // de-DE.
            Assert.Equal("frei", Phrase2String.GetString("NoSuchPhrase", "Free", CultureInfo.GetCultureInfo("de-DE")));
            // The two-argument call returns the default "no text" exactly as given.
            Assert.Equal("no text", Phrase2String.GetString("NoSuchPhrase", "no text"));
        }

        [Fact]
        public void EveryFileFilterPhraseIsADialogFilterForTheFilesItsHandlerWrites()
        {
            // Each filter key the code passes to a file dialog, with the files that dialog handles.
            var filters = new Dictionary<string, string>
            {
                { "BackupFileFilter", "*.zip" }, { "CutoutsSettingsFileFilter", "*.cto" }, { "DefaultFileFilter", "*.*" },
                { "FormatProgSettingsFileFilter", "*.fmt" }, { "HardwareDiagnoseReportPdfFilter", "*.pdf" },
                { "LabelPrinterFileFilter", "*.tl" }, { "LabelPrinterFileFilterSave", "*.tl" }, { "PlanProcessFileFilter", "*.may" },
                { "PrinterFileFilter", "*.mpf" }, { "RabbetProgListFileFilter", "*.nut" }, { "StripProgListFileFilter", "*.lst" },
            };
            using (var dialog = new OpenFileDialog())
            {
                foreach (var culture in new[] { "de-DE", "en-GB" })
                {
                    foreach (var filter in filters)
                    {
                        // A null default means a missing phrase comes back as its bare key. A bare
                        // key has no '|', so either the setter or the [1] index below fails.
                        var text = Phrase2String.GetString(filter.Key, null, CultureInfo.GetCultureInfo(culture));
                        // The setter throws on anything but "text|pattern[|text|pattern...]".
                        dialog.Filter = text;
                        // Only the pattern of the first pair is compared, so further text/pattern
                        // pairs after it are allowed.
                        Assert.Equal(filter.Value, text.Split('|')[1]);
                    }
                }
            }
        }
    }
}
