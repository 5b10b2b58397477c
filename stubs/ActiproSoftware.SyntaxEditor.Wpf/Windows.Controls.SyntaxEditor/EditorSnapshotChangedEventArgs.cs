// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): a change
// of the editor's text: the new text, the range that changed and the text typed, if the change was
// typing.
using System;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public class EditorSnapshotChangedEventArgs : EventArgs
    {
        public EditorSnapshotChangedEventArgs(ITextSnapshot newSnapshot, TextSnapshotRange changedSnapshotRange, string typedText)
        {
            NewSnapshot = newSnapshot;
            ChangedSnapshotRange = changedSnapshotRange;
            TypedText = typedText;
        }

        public ITextSnapshot NewSnapshot { get; }

        public TextSnapshotRange ChangedSnapshotRange { get; }

        /// <summary>The text typed; null when the change was no typing (a deletion, a paste over a selection).</summary>
        public string TypedText { get; }

        /// <summary>True when a word character was typed that starts a new word.</summary>
        public bool IsTypedWordStart
        {
            get
            {
                if (string.IsNullOrEmpty(TypedText) || TypedText.Length != 1 || !TextSnapshot.IsWordChar(TypedText[0]))
                {
                    return false;
                }

                var before = ChangedSnapshotRange.StartOffset - 1;
                return before < 0 || !TextSnapshot.IsWordChar(NewSnapshot.Text[before]);
            }
        }
    }
}
