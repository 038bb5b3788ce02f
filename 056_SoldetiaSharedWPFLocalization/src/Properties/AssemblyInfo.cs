using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:sharedwpflib", "Soldetia.Shared.WPF.Localization.Misc")]
