// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): a range of offsets
// in one snapshot.
namespace ActiproSoftware.Text
{
    public struct TextSnapshotRange
    {
        public TextSnapshotRange(ITextSnapshot snapshot, int startOffset, int endOffset)
        {
            Snapshot = snapshot;
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public ITextSnapshot Snapshot { get; }
        public int StartOffset { get; }
        public int EndOffset { get; }
        public string Text => Snapshot.GetSubstring(StartOffset, EndOffset - StartOffset);
    }
}
