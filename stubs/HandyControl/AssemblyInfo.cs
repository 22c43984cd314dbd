// Stand-in for the HandyControl WPF control library, which no registry serves. Written from the
// program's calls: the xmlns URL its XAML names (hc:) maps to HandyControl.Controls, and the
// controls' default styles sit in Themes/Generic.xaml.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]
[assembly: XmlnsPrefix("https://handyorg.github.io/handycontrol", "hc")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
