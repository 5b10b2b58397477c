/*
 * Turns RTF markup into plain text for grid bindings by loading it into a WPF RichTextBox and
 * reading the document text back. Convert sends bound values down the non-Word path of RtfToText,
 * which builds a fresh box per call. The Word path checks IsRTF, loads into one shared static box
 * and reshapes the extracted text. Failures are logged and answered with either the input or an
 * empty string, depending on where they occur.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.ControlsV2.Grid.Converters
{
    public class RtfToTextConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Only the Word path of RtfToText uses this shared box. Its document persists between
        /// calls, which is why that path clears it before loading.
        /// </summary>
        private static readonly RichTextBox rec = new RichTextBox();

        /// <summary>
        /// Null and DBNull both map to an empty string; any other value goes through ToString and
        /// the non-Word path.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DBNull.Value)
                return string.Empty;
            return RtfToText(value.ToString()!, false);
        }

        public string RtfToText(string rtf, bool fromWordFile)
        {
            string? stringValueOfRichTextBox;
            if (!fromWordFile)
            {
                try
                {
                    // A new box per call keeps content from earlier calls out of this result.
                    var rtb = new RichTextBox();

                    if (rtf != null && rtf != string.Empty)
                    {
                        var txt = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
                        try
                        {
                            using var mStream = new MemoryStream();
                            using (var writer = new StreamWriter(mStream))
                            {
                                writer.Write(rtf);
                                writer.Flush();
                                // Flushing leaves the position at the end of the stream, so it is
                                // rewound; otherwise Load would read no bytes.
                                mStream.Seek(0, SeekOrigin.Begin);
                                txt.Load(mStream, DataFormats.Rtf);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed load is only logged. The text is still read from the box
                            // below, so the result is whatever the box then holds, not the input.
                            Log.Error(this, ex, "RTF conversion failed");
                        }
                    }
                    else
                    {
                        rtb.Document.Blocks.Clear();
                    }

                    stringValueOfRichTextBox = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd).Text;
                }
                catch (Exception e)
                {
                    Log.Error(this, e, "RTF conversion failed");
                    // If creating or reading the box throws, the raw input is returned unchanged.
                    stringValueOfRichTextBox = rtf;
                }
            }
            else
                try
                {
                    // Input without the RTF prefix passes through untouched. A null input makes
                    // IsRTF throw, and the outer handler logs it and returns that null.
                    if (!IsRTF(rtf))
                    {
                        stringValueOfRichTextBox = rtf;
                    }
                    else
                    {
                        try
                        {
                            if (rtf != null && rtf != string.Empty)
                            {
                                // This path reuses the shared static box, so it is cleared before
                                // each load and text from an earlier call never carries over.
                                rec.Document.Blocks.Clear();
                                var documentRange = new TextRange(rec.Document.ContentStart, rec.Document.ContentEnd);
                                try
                                {
                                    using var memoryStream = new MemoryStream();
                                    using var streamWriter = new StreamWriter(memoryStream);
                                    streamWriter.Write(rtf);
                                    streamWriter.Flush();
                                    memoryStream.Seek(0, SeekOrigin.Begin);
                                    documentRange.Load(memoryStream, DataFormats.Rtf);
                                }
                                catch (Exception ex)
                                {
                                    Log.Error(this, ex, "RTF conversion failed");
                                }
                            }
                            else
                            {
                                rec.Document.Blocks.Clear();
                            }

                            var output = new TextRange(rec.Document.ContentStart, rec.Document.ContentEnd).Text;
                            var trimmed = true;
                            // Repeats until neither end holds a pair of closing braces. For
                            // example, "}}ab}}}}" becomes "ab".
                            while (trimmed)
                            {
                                trimmed = false;
                                if (output.Length >= 2 && output.Substring(output.Length - 2, 2) == "}}")
                                {
                                    output = output.Substring(0, output.Length - 2);
                                    trimmed = true;
                                }
                                if (output.Length >= 2 && output.Substring(0, 2) == "}}")
                                {
                                    output = output.Substring(2, output.Length - 2);
                                    trimmed = true;
                                }
                            }

                            // Any brace pair left inside is replaced by the sequence shown. The
                            // text is then right-padded with spaces to at least 500 characters,
                            // and longer text keeps its full length.
                            var fromWord = output.Replace("}}", @" \# {\").PadRight(500);

                            stringValueOfRichTextBox = fromWord;
                        }
                        catch (Exception e)
                        {
                            Log.Error(this, e, "RTF conversion failed");
                            // Unlike the outer handler, this handler yields an empty string rather
                            // than the input.
                            stringValueOfRichTextBox = string.Empty;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(this, e, "RTF conversion failed");
                    stringValueOfRichTextBox = rtf;
                }

            return stringValueOfRichTextBox;
        }

        public bool IsRTF(string rtf)
        {
            // Input shorter than the four-character prefix cannot match, and this check keeps
            // Substring from throwing.
            if (rtf.Length < @"{\rt".Length)
                return false;

            return rtf.Substring(0, @"{\rt".Length) == @"{\rt";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way, so a two-way binding writes an empty string back to its
            // source.
            return string.Empty;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning this instance lets the converter be used inline as a XAML markup
            // extension.
            return this;
        }
    }
}
