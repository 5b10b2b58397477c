// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): a parameter popup
// opened in a view at a range. A plain stand-in: it keeps its items, view and range, and shows no
// popup.
using System.Collections.Generic;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    public class ParameterInfoSession
    {
        public List<SignatureItem> Items { get; } = new List<SignatureItem>();

        public EditorView View { get; private set; }

        public TextRange Range { get; private set; }

        public void Open(EditorView view, TextRange range)
        {
            View = view;
            Range = range;
        }
    }
}
