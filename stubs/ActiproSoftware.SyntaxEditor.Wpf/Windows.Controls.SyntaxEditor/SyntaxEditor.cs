// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): the editor control: a
// WPF text box. It edits plain text, keeps the document's language, and reports each change of the
// text with what was typed; it colours, folds and numbers nothing.
using System;
using System.Linq;
using System.Windows.Controls;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public class SyntaxEditor : TextBox
    {
        private EditorDocument document = new EditorDocument();

        public SyntaxEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            ActiveView = new EditorView(this);
        }

        public event EventHandler<EditorSnapshotChangedEventArgs> DocumentTextChanged;

        /// <summary>Setting null gives the editor a new, empty document.</summary>
        public EditorDocument Document
        {
            get => document;
            set => document = value ?? new EditorDocument();
        }

        public EditorView ActiveView { get; }

        /// <summary>Kept; the stand-in draws no line numbers.</summary>
        public bool IsLineNumberMarginVisible { get; set; }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            var snapshot = new TextSnapshot(Text);
            var change = e.Changes.LastOrDefault();
            var offset = change?.Offset ?? 0;
            var added = change?.AddedLength ?? 0;
            var typedText = added > 0 && change.RemovedLength == 0 ? Text.Substring(offset, added) : null;

            DocumentTextChanged?.Invoke(this, new EditorSnapshotChangedEventArgs(snapshot,
                new TextSnapshotRange(snapshot, offset, offset + added), typedText));
        }
    }
}
