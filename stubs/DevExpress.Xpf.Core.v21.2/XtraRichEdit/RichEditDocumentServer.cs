// Stand-in for the WPF control suite's rich text document engine (see
// DevExpress.Xpf.Core.v21.2.csproj). A plain stand-in: it lays out no HTML. ExportToPdf writes a
// plain PDF that holds the text of HtmlText (tags dropped, one line per paragraph, wrapped) in a
// standard font, with the export options' title as the document title. RtfText is read into a
// WPF flow document, whose plain text is Text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraRichEdit
{
    public class RichEditDocumentServer : IDisposable
    {
        const int LineWidth = 90, LinesPerPage = 52;

        public string HtmlText { get; set; }

        public string RtfText { get; set; }

        /// <summary>
        /// Text reads only RtfText, so text set through HtmlText leaves Text empty here. The real
        /// server keeps one document behind HtmlText, RtfText and Text, so any of them changes the
        /// others.
        /// </summary>
        public string Text
        {
            get
            {
                if (string.IsNullOrEmpty(RtfText))
                    return string.Empty;
                var document = new System.Windows.Documents.FlowDocument();
                var range = new System.Windows.Documents.TextRange(document.ContentStart, document.ContentEnd);
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(RtfText)))
                    range.Load(stream, System.Windows.DataFormats.Rtf);
                return range.Text;
            }
        }

        public void Dispose()
        {
        }

        public void ExportToPdf(string filePath, PdfExportOptions options)
        {
            List<string> lines = TextLines(HtmlText ?? string.Empty);
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null,
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Title " + TextString(options?.DocumentOptions.Title ?? string.Empty) + " >>" };
            var kids = new StringBuilder();
            for (int first = 0; first == 0 || first < lines.Count; first += LinesPerPage)
            {
                var content = new StringBuilder("BT /F1 10 Tf 14 TL 50 792 Td\n");
                for (int i = first; i < Math.Min(first + LinesPerPage, lines.Count); i++)
                    content.Append('(').Append(Escape(lines[i])).Append(") '\n");
                content.Append("ET");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Append(objects.Count).Append(" 0 R ");
            }
            objects[1] = "<< /Type /Pages /Kids [" + kids + "] /Count " + (objects.Count - 4) / 2 + " >>";

            using var file = new MemoryStream();
            var offsets = new List<long>();
            Write(file, "%PDF-1.4\n");
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(file.Position);
                Write(file, (i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            long xref = file.Position;
            Write(file, "xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                Write(file, offset.ToString("D10") + " 00000 n \n");
            Write(file, "trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R /Info 4 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            File.WriteAllBytes(filePath, file.ToArray());
        }

        static List<string> TextLines(string html)
        {
            string text = Regex.Replace(html, @"<(head|style|script)\b.*?</\1\s*>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\b[^>]*>|</(p|div|tr|li|h\d)\s*>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", string.Empty));
            var lines = new List<string>();
            foreach (string paragraph in text.Replace("\r", string.Empty).Split('\n'))
            {
                string line = string.Empty;
                foreach (string word in paragraph.Split(new[] { ' ', '\t', '\u00a0' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (line.Length > 0 && line.Length + 1 + word.Length > LineWidth)
                    {
                        lines.Add(line);
                        line = string.Empty;
                    }
                    line = line.Length == 0 ? word : line + " " + word;
                }
                lines.Add(line);
            }
            return lines;
        }

        static string Escape(string line) => line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");

        static string TextString(string text)
        {
            var hex = new StringBuilder("<FEFF");
            foreach (byte b in Encoding.BigEndianUnicode.GetBytes(text))
                hex.Append(b.ToString("X2"));
            return hex.Append('>').ToString();
        }

        static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.Latin1.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
