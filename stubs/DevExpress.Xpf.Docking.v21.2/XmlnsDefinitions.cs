// Stand-in for the WPF control suite's docking assembly (see DevExpress.Xpf.Docking.v21.2.csproj):
// maps the suite's docking XAML namespace that the product's XAML uses to a CLR namespace of this
// project.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking/themekeys", "DevExpress.Xpf.Docking.ThemeKeys")]
