using System;
using System.Windows.Markup;

namespace Soldetia.Shared.WPF.Localization.Misc
{
    /// <summary>
    /// XAML: <c>{lang:Loc Key}</c> with <c>xmlns:lang="urn:sharedwpflib"</c> gives the phrase's text in
    /// the current culture.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class LocExtension : MarkupExtension
    {
        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Phrase2String.GetString(Key);
        }
    }
}
