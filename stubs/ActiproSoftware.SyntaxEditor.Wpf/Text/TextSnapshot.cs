// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): an unchanging copy
// of a document's text. A word is a run of letters, digits and underscores; any other character
// is a word of its own.
namespace ActiproSoftware.Text
{
    public class TextSnapshot : ITextSnapshot
    {
        public TextSnapshot(string text)
        {
            Text = text ?? string.Empty;
        }

        public string Text { get; }

        public string GetSubstring(int offset, int length)
        {
            return Text.Substring(offset, length);
        }

        /// <summary>The word that holds the character at offset; empty outside the text.</summary>
        public string GetWordText(int offset)
        {
            if (offset < 0 || offset >= Text.Length)
            {
                return string.Empty;
            }

            if (!IsWordChar(Text[offset]))
            {
                return Text[offset].ToString();
            }

            var start = offset;
            while (start > 0 && IsWordChar(Text[start - 1]))
            {
                start--;
            }

            var end = offset;
            while (end < Text.Length && IsWordChar(Text[end]))
            {
                end++;
            }

            return Text.Substring(start, end - start);
        }

        internal static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }
    }
}
