// Stand-in for the syntax editor assembly (see ActiproSoftware.SyntaxEditor.Wpf.csproj): maps the
// editor's XAML namespace that the product's XAML uses to the CLR namespace of this project.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/syntaxeditor", "ActiproSoftware.Windows.Controls.SyntaxEditor")]
