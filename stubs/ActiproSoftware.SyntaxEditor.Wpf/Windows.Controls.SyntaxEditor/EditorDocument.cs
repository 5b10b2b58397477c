// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): the editor's document
// with its language.
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public class EditorDocument
    {
        public ISyntaxLanguage Language { get; set; }
    }
}
