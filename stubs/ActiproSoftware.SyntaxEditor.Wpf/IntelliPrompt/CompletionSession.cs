// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): a completion list
// opened in a view. A plain stand-in: it keeps its items and the view it was opened in, and shows no
// popup.
using System.Collections.Generic;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    public class CompletionSession
    {
        public bool CanCommitWithoutPopup { get; set; }

        public List<CompletionItem> Items { get; } = new List<CompletionItem>();

        public EditorView View { get; private set; }

        public void Open(EditorView view)
        {
            View = view;
        }
    }
}
