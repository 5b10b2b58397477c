// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): the editor's
// selection and caret, read from and written to the text box.
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public class EditorViewSelection
    {
        private readonly SyntaxEditor editor;

        public EditorViewSelection(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        public TextRange TextRange => new TextRange(editor.SelectionStart, editor.SelectionStart + editor.SelectionLength);

        public int CaretOffset => editor.CaretIndex;

        public TextPosition StartPosition => PositionOf(editor.SelectionStart);

        public TextPosition EndPosition => PositionOf(editor.SelectionStart + editor.SelectionLength);

        public void SelectRange(int startOffset, int length)
        {
            editor.Select(startOffset, length);
        }

        private TextPosition PositionOf(int offset)
        {
            var line = editor.GetLineIndexFromCharacterIndex(offset);
            return new TextPosition(line, line < 0 ? offset : offset - editor.GetCharacterIndexFromLineIndex(line));
        }
    }
}
