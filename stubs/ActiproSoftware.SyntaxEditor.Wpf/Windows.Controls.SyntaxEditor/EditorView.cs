// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): the editor's view: the
// selection, the caret's line and the searcher.
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public class EditorView
    {
        private readonly SyntaxEditor editor;

        public EditorView(SyntaxEditor editor)
        {
            this.editor = editor;
            Selection = new EditorViewSelection(editor);
            Searcher = new EditorSearcher(editor);
        }

        public EditorViewSelection Selection { get; }

        public EditorSearcher Searcher { get; }

        /// <summary>Kept; the stand-in highlights nothing.</summary>
        public EditorSearchOptions HighlightedResultSearchOptions { get; set; }

        public EditorViewLine CurrentViewLine => new EditorViewLine(editor, editor.GetLineIndexFromCharacterIndex(editor.CaretIndex));
    }
}
