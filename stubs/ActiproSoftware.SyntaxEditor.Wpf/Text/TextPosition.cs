// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): a line and a
// character (column) in the text, both counted from 0.
namespace ActiproSoftware.Text
{
    public struct TextPosition
    {
        public TextPosition(int line, int character)
        {
            Line = line;
            Character = character;
        }

        public int Line { get; }
        public int Character { get; }
    }
}
