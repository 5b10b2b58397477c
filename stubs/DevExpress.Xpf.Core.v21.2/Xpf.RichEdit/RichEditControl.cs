// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the rich text editor. A
// plain stand-in: it lays out and edits nothing on screen. It keeps the document as the callers set
// it (RTF, HTML or plain text; the plain text of RTF is read through a WPF flow document, that of
// HTML with the tags dropped), loads and saves it as a file and raises ContentChanged when it changes.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Xpf.RichEdit
{
    public class RichEditControl : Control, IRichEditControl
    {
        private string rtfText;
        private string htmlText;
        private string text = string.Empty;

        public RichEditControl()
        {
            Document = new PlainTextDocument(this);
        }

        public Document Document { get; }

        public string RtfText
        {
            get => rtfText;
            set => SetContent(value, null, PlainTextOfRtf(value));
        }

        public string HtmlText
        {
            get => htmlText;
            set => SetContent(null, value, PlainTextOfHtml(value));
        }

        public string Text
        {
            get => text;
            set => SetContent(null, null, value ?? string.Empty);
        }

        public bool Modified { get; set; }

        public bool ReadOnly { get; set; }

        public TableOptions TableOptions { get; } = new TableOptions();

        public RulerOptions HorizontalRulerOptions { get; } = new RulerOptions();

        public RulerOptions VerticalRulerOptions { get; } = new RulerOptions();

        public event EventHandler ContentChanged;

        /// <summary>Raised before the editor's context menu opens (the stand-in opens none).</summary>
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        /// <summary>Brings the editor into view (the stand-in lays out no text to scroll).</summary>
        public void ScrollToCaret()
        {
            BringIntoView();
        }

        public void LoadDocument(string fileName, DocumentFormat format)
        {
            string content = File.ReadAllText(fileName);
            switch (format)
            {
                case DocumentFormat.Html:
                    HtmlText = content;
                    break;
                case DocumentFormat.Rtf:
                    RtfText = content;
                    break;
                default:
                    Text = content;
                    break;
            }
        }

        /// <summary>
        /// Loads a file, the format taken from its extension: .rtf, .htm/.html, and the text of
        /// an OpenDocument or OpenXML word document (.odt, .docx: the text of its main part, tags
        /// dropped); any other file as plain text.
        /// </summary>
        public void LoadDocument(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".rtf":
                    LoadDocument(fileName, DocumentFormat.Rtf);
                    break;
                case ".htm":
                case ".html":
                    LoadDocument(fileName, DocumentFormat.Html);
                    break;
                case ".odt":
                case ".docx":
                    using (var package = System.IO.Compression.ZipFile.OpenRead(fileName))
                    {
                        var part = package.GetEntry("content.xml") ?? package.GetEntry("word/document.xml");
                        using (var reader = new StreamReader(part.Open(), Encoding.UTF8))
                            Text = PlainTextOfHtml(reader.ReadToEnd());
                    }
                    break;
                default:
                    LoadDocument(fileName, DocumentFormat.PlainText);
                    break;
            }
        }

        /// <summary>
        /// The document as bytes. The stand-in writes no OpenXML package: it gives the UTF-8 bytes
        /// of the document's text.
        /// </summary>
        public byte[] OpenXmlBytes => Encoding.UTF8.GetBytes(text);

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            string content;
            switch (format)
            {
                case DocumentFormat.Html:
                    content = htmlText ?? "<html><body>" + WebUtility.HtmlEncode(text).Replace("\n", "<br/>") + "</body></html>";
                    break;
                case DocumentFormat.Rtf:
                    content = rtfText ?? string.Empty;
                    break;
                default:
                    content = text;
                    break;
            }
            File.WriteAllText(fileName, content);
        }

        private void SetContent(string rtf, string html, string plain)
        {
            rtfText = rtf;
            htmlText = html;
            text = plain ?? string.Empty;
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }

        private static string PlainTextOfRtf(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
                return string.Empty;
            var document = new System.Windows.Documents.FlowDocument();
            var range = new System.Windows.Documents.TextRange(document.ContentStart, document.ContentEnd);
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(rtf)))
                range.Load(stream, System.Windows.DataFormats.Rtf);
            return range.Text;
        }

        private static string PlainTextOfHtml(string html)
        {
            if (string.IsNullOrEmpty(html))
                return string.Empty;
            string plain = Regex.Replace(html, @"<(head|style|script)\b.*?</\1\s*>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            plain = Regex.Replace(plain, @"<br\b[^>]*>|</(p|div|tr|li|h\d)\s*>", "\n", RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(plain, "<[^>]*>", string.Empty));
        }

        /// <summary>The editor's document as plain text; the caret stands after the last inserted text.</summary>
        private sealed class PlainTextDocument : Document
        {
            private readonly RichEditControl owner;
            private int caret;

            public PlainTextDocument(RichEditControl owner)
            {
                this.owner = owner;
            }

            public string Text
            {
                get => owner.Text;
                set
                {
                    owner.Text = value;
                    caret = owner.Text.Length;
                }
            }

            public DocumentPosition CaretPosition
            {
                get => new DocumentPosition(Math.Min(caret, owner.Text.Length));
                set => caret = Math.Min(value?.Offset ?? 0, owner.Text.Length);
            }

            public DocumentRange Range => new DocumentRange(new DocumentPosition(0), new DocumentPosition(owner.Text.Length));

            public CharacterProperties DefaultCharacterProperties { get; } = new CharacterProperties();

            public void InsertText(DocumentPosition position, string text)
            {
                int offset = Math.Min(position?.Offset ?? 0, owner.Text.Length);
                owner.Text = owner.Text.Insert(offset, text ?? string.Empty);
                caret = offset + (text ?? string.Empty).Length;
            }

            public void InsertRtfText(DocumentPosition position, string rtfText)
            {
                InsertText(position, PlainTextOfRtf(rtfText));
            }

            public void InsertHtmlText(DocumentPosition position, string htmlText)
            {
                InsertText(position, PlainTextOfHtml(htmlText));
            }
        }
    }

    public enum RichEditRulerVisibility
    {
        Auto,
        Visible,
        Hidden
    }

    public enum RichEditTableGridLinesVisibility
    {
        Auto,
        Visible,
        Hidden
    }

    public class RulerOptions
    {
        public RichEditRulerVisibility Visibility { get; set; }
    }

    public class TableOptions
    {
        public RichEditTableGridLinesVisibility GridLines { get; set; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DevExpress.Xpf.Bars.PopupMenu menu)
        {
            Menu = menu;
        }

        /// <summary>The context menu about to open; handlers add items to it.</summary>
        public DevExpress.Xpf.Bars.PopupMenu Menu { get; }
    }
}
