/*
 * Converts RTF strings to plain text for WPF bindings or for direct callers of RtfToText. Convert
 * maps null or DBNull to an empty string and otherwise calls RtfToText in its non-Word mode. That
 * mode loads the RTF into a shared static RichTextBox, falls back to DevExpress
 * RichEditDocumentServer if WPF loading throws, trims CRLF pairs from both ends, replaces the
 * remaining CRLFs with a {LINE_BREAK} marker and caps the result at 500 characters. ProvideValue
 * returns the instance itself, so XAML can use the class directly as a markup extension.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using DevExpress.XtraRichEdit;

namespace Velrinex.Client.Windows.Controls
{
    public class RTFToTextConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// One box is shared by every instance and every non-Word call, and each load replaces its
        /// whole content. As a WPF control it belongs to the thread that first touched this type.
        /// </summary>
        private static readonly RichTextBox rtbForConvert;
        static RTFToTextConverter()
        {
            rtbForConvert = new RichTextBox();
        }
        /// <summary>
        /// Always uses the non-Word mode, so bound text gets the trimming, marker and length cap.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }

            return RtfToText(value.ToString(), false);
        }
        /// <summary>
        /// With fromWordFile true there is no RTF prefix check, no trimming, no marker and no cap.
        /// A failed load is logged and whatever text the box then holds is returned, while an outer
        /// failure returns the input unchanged.
        /// </summary>
        public string RtfToText(string rtf, bool fromWordFile)
        {
            string stringResult;

            if (fromWordFile)
            {
                try
                {
                    TextRange textRange;
                    // A fresh box per call keeps this path from disturbing the shared one.
                    RichTextBox rtxtForConvert = new RichTextBox();

                    if (rtf != null && rtf.Equals(string.Empty) == false)
                    {
                        textRange = new TextRange(rtxtForConvert.Document.ContentStart, rtxtForConvert.Document.ContentEnd);

                        try
                        {
                            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                            {
                                using (StreamWriter writer = new StreamWriter(stream))
                                {
                                    writer.Write(rtf);
                                    writer.Flush();

                                    // The writer leaves the position at the end, so the stream
                                    // must be rewound before Load can read it.
                                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                                    textRange.Load(stream, DataFormats.Rtf);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            this.LogException(ex);
                        }
                    }
                    else
                    {
                        rtxtForConvert.Document.Blocks.Clear();
                    }

                    stringResult = new TextRange(rtxtForConvert.Document.ContentStart, rtxtForConvert.Document.ContentEnd).Text;
                }
                catch (Exception ex)
                {
                    this.LogException(ex);
                    stringResult = rtf;
                }

                return stringResult;
            }

            try
            {
                // Strings without the RTF prefix come back untouched, skipping trimming and the
                // cap.
                if (IsRTF(rtf) == false)
                {
                    return rtf;
                }

                try
                {
                    stringResult = string.Empty;

                    if (rtf != null && rtf.Equals(string.Empty) == false)
                    {
                        TextRange textRange = new TextRange(rtbForConvert.Document.ContentStart, rtbForConvert.Document.ContentEnd);

                        try
                        {
                            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                            {
                                using (StreamWriter writer = new StreamWriter(stream))
                                {
                                    writer.Write(rtf);
                                    writer.Flush();

                                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                                    textRange.Load(stream, DataFormats.Rtf);
                                }
                            }

                            // The text is read only after a successful load. If Load throws, this
                            // line is skipped and the fallback below supplies the text.
                            stringResult = new TextRange(rtbForConvert.Document.ContentStart, rtbForConvert.Document.ContentEnd).Text;
                        }
                        catch (Exception ex)
                        {
                            this.LogException(ex);

                            //Converting RTF with DevExpress instead of WPF
                            try
                            {
                                // Used only when the WPF parser throws; if this also fails,
                                // stringResult stays empty.
                                using (RichEditDocumentServer richEditDocumentServer = new RichEditDocumentServer())
                                {
                                    richEditDocumentServer.RtfText = rtf;
                                    stringResult = richEditDocumentServer.Text;
                                }
                            }
                            catch (Exception exServer)
                            {
                                this.LogException(exServer);
                            }
                        }
                    }
                    else
                    {
                        rtbForConvert.Document.Blocks.Clear();
                    }

                    /* Removing line breaks at the start and at the end */
                    bool changed = true;
                    // Repeats until neither end changes. For "\r\n\r\nAb\r\n", pass one drops the
                    // trailing pair and one leading pair, pass two drops the other leading pair,
                    // and pass three leaves "Ab".
                    while (changed)
                    {
                        changed = false;

                        if (stringResult.Length >= 2 && stringResult.Substring(stringResult.Length - 2, 2) == "\r\n")
                        {
                            stringResult = stringResult.Substring(0, stringResult.Length - 2);
                            changed = true;
                        }

                        if (stringResult.Length >= 2 && stringResult.Substring(0, 2) == "\r\n")
                        {
                            stringResult = stringResult.Substring(2, stringResult.Length - 2);
                            changed = true;
                        }
                    }

                    // The marker is inserted before truncation, so its 12 characters count toward
                    // the 500 limit and the cut may split a marker.
                    stringResult = stringResult.Replace("\r\n", "{LINE_BREAK}");
                    if (stringResult.Length > 500)
                    {
                        stringResult = stringResult.Substring(0, 500);
                    }
                }
                catch (Exception ex)
                {
                    // A failure anywhere in conversion or trimming yields an empty string rather
                    // than raw RTF.
                    this.LogException(ex);
                    stringResult = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Reached only if something outside the inner block throws, in which case the
                // input is returned unchanged.
                this.LogException(ex);
                stringResult = rtf;
            }

            return stringResult;
        }

        public bool IsRTF(string rtf)
        {
            // Only the exact, case-sensitive "{\rtf" prefix counts, so leading whitespace makes
            // the check fail.
            if (rtf.Length < "{\\rtf".Length)
            {
                return false;
            }

            return rtf.Substring(0, "{\\rtf".Length) == "{\\rtf";

        }
        /// <summary>
        /// Conversion is one-way; writing back always yields an empty string.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

    }
}
