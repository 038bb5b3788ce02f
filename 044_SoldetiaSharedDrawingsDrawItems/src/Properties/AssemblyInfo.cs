using System.Windows;

// The default styles of DrawingItem, DrawingsControl, XYDrawingsControl and SizeChrome are in
// Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
