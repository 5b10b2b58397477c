// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the editor of an
// expression; it keeps the expression text and draws nothing.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors.ExpressionEditor
{
    public class ExpressionEditorControl : Control
    {
        public string Expression { get; set; }
    }
}
