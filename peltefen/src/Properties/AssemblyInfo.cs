using System.Reflection;
using System.Windows;

[assembly: AssemblyTitle("jmChart")]
[assembly: AssemblyVersion("1.0.0.0")]
// The default style of jmChart is in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
