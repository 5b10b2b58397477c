// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): finds text in the
// editor.
using System;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public class EditorSearcher
    {
        private readonly SyntaxEditor editor;

        public EditorSearcher(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        /// <summary>
        /// Selects the next match of the options' FindText after the selection, starting again at
        /// the top when there is none below; false when the text holds no match.
        /// </summary>
        public bool FindNext(EditorSearchOptions options)
        {
            if (string.IsNullOrEmpty(options?.FindText))
            {
                return false;
            }

            var comparison = options.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var text = editor.Text ?? string.Empty;
            var index = text.IndexOf(options.FindText, Math.Min(editor.SelectionStart + editor.SelectionLength, text.Length), comparison);
            if (index < 0)
            {
                index = text.IndexOf(options.FindText, comparison);
            }

            if (index < 0)
            {
                return false;
            }

            editor.Select(index, options.FindText.Length);
            return true;
        }
    }
}
