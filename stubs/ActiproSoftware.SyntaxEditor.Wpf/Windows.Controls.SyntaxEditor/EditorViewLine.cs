// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): one line of the
// editor's text.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public class EditorViewLine
    {
        private readonly SyntaxEditor editor;
        private readonly int line;

        public EditorViewLine(SyntaxEditor editor, int line)
        {
            this.editor = editor;
            this.line = line;
        }

        public bool IsFirstLine => line <= 0;

        public bool IsLastLine => line >= editor.LineCount - 1;

        /// <summary>The length of the line without its line break.</summary>
        public int Length => (editor.GetLineText(line) ?? string.Empty).TrimEnd('\r', '\n').Length;
    }
}
