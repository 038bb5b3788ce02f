using System;
using System.Windows.Markup;

namespace Soldetia.Shared.WPF.Localization.Misc
{
    /// <summary>
    /// XAML: <c>{misc:Phrase Call=Key}</c> gives the phrase's text in the current culture.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class PhraseExtension : MarkupExtension
    {
        public string Call { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Phrase2String.GetString(Call);
        }
    }
}
