// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): a range of text
// offsets.
namespace ActiproSoftware.Text
{
    public struct TextRange
    {
        public TextRange(int offset) : this(offset, offset)
        {
        }

        public TextRange(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; }
        public int EndOffset { get; }
        public bool IsZeroLength => StartOffset == EndOffset;
    }
}
