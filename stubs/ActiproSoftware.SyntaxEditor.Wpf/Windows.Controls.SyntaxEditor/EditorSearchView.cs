// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): the editor's search
// panel. A plain stand-in: a control without content.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives
{
    public class EditorSearchView : Control
    {
    }
}
