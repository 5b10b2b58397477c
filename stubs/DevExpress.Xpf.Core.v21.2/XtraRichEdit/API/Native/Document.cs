// Stand-in for the WPF control suite's rich text engine (see DevExpress.Xpf.Core.v21.2.csproj): the
// document of a rich text editor as plain text: its text, the caret position, its range, text inserted at a
// position and the default character properties.
namespace DevExpress.XtraRichEdit.API.Native
{
    public interface Document
    {
        string Text { get; set; }

        DocumentPosition CaretPosition { get; set; }

        /// <summary>The whole document, from its first to its last position.</summary>
        DocumentRange Range { get; }

        CharacterProperties DefaultCharacterProperties { get; }

        void InsertText(DocumentPosition position, string text);

        /// <summary>Inserts the text of the RTF at the position.</summary>
        void InsertRtfText(DocumentPosition position, string rtfText);

        /// <summary>Inserts the text of the HTML at the position.</summary>
        void InsertHtmlText(DocumentPosition position, string htmlText);
    }

    /// <summary>A stretch of the document's text between two positions.</summary>
    public class DocumentRange
    {
        public DocumentRange(DocumentPosition start, DocumentPosition end)
        {
            Start = start;
            End = end;
        }

        public DocumentPosition Start { get; }

        public DocumentPosition End { get; }
    }

    /// <summary>A position in the document's text (the number of characters before it).</summary>
    public class DocumentPosition
    {
        public DocumentPosition(int offset)
        {
            Offset = offset;
        }

        public int Offset { get; }

        public int ToInt() => Offset;
    }

    public class CharacterProperties
    {
        public string FontName { get; set; }

        public float? FontSize { get; set; }
    }
}
