using System;
using System.Globalization;
using Soldetia.Shared.WPF.Localization;
using Xunit;

namespace Soldetia.Tests.Localization
{
    public class LocalizationTests
    {
        [Fact]
        public void ChangeCultureSwitchesThePhrasesAndRaisesLanguageChanged()
        {
            var localization = Shared.WPF.Localization.Localization.Instance;
            // The language settings store the culture under its English name.
            localization.ChangeCulture("German (Germany)");
            Assert.Equal("Ein", Phrase2String.GetString("On", "Off", null));

            var raised = 0;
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

            Assert.Equal(1, raised);
            Assert.Equal("en-GB", localization.CurrentCultureInfo.Name);
            Assert.Equal("On", Phrase2String.GetString("On", "Off", null));
            Assert.Contains("German (Germany)", localization.CultureNames);
        }

        [Fact]
        public void MissingPhraseFallsBackToTheDefaultTextElseTheKey()
        {
            Assert.Equal("NoSuchPhrase", "NoSuchPhrase".GetString());
            Assert.Equal("frei", Phrase2String.GetString("NoSuchPhrase", "Free", CultureInfo.GetCultureInfo("de-DE")));
            Assert.Equal("no text", Phrase2String.GetString("NoSuchPhrase", "no text"));
        }
    }
}
