// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): the kinds of the
// standard completion icons.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    public enum CommonImageKind
    {
        ClassPublic,
        Method,
        Property
    }
}
