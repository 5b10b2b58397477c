/*
 * Provides string helpers for bracketing variable names, applying a format specifier and turning
 * path markup into a WPF Geometry. PathMarkupToGeometry wraps the markup between two constant
 * fragments, writes it to a memory stream and parses it with XamlReader. It then keeps the Data of
 * the resulting Path.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using Localize = Velrinex.Client.Controls.Dashboard.Properties.Localize;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class StringExtensions
    {
        private const string PathMarkupPrefix = "PATH_MARKUP_PREFIX";
        private const string PathMarkupSuffix = "PATH_MARKUP_SUFFIX";

        public static string EncapsulateVariableName(this string input)
        {
            // Trim removes @ from both ends only, so "@@total@" becomes "[total]" while "a@b"
            // keeps its inner @.
            return $"[{input.Trim('@')}]";
        }

        /// <summary>
        /// Formats the value with this text as its format specifier, so "N1" gives 12.5 as "12.5".
        /// </summary>
        public static string FormatString(this string format, object value)
        {
            return string.Format("{0:" + format + "}", value);
        }

        public static Geometry PathMarkupToGeometry(this string pathMarkup)
        {
            // Null, empty or whitespace markup, a parsed root that is not a Path, and a parse
            // error all yield null.
            if (string.IsNullOrWhiteSpace(pathMarkup))
                return null;

            Stream stream = GenerateStreamFromString(PathMarkupPrefix + pathMarkup + PathMarkupSuffix);

            try
            {
                if (XamlReader.Load(stream) is System.Windows.Shapes.Path path)
                {
                    Geometry geometry = path.Data;
                    path.Data = null;
                    return geometry;
                }

                return null;
            }
            catch (Exception ex)
            {
                // The error is shown in a modal box with only an OK button, and null is returned.
                MessageBoxResult dialogResult = MessageBox.Show(
                    Localize.k106 + ex.Message + Localize.k107,
                    "error in PathMarkupToGeometry",
                    MessageBoxButton.OK);

                return null;
            }
            finally
            {
                stream?.Dispose();
            }
        }

        private static Stream GenerateStreamFromString(object value)
        {
            var memoryStream = new MemoryStream();
            // The writer is flushed but not disposed, since disposing it would also close the
            // memory stream. The seek rewinds so XamlReader reads from the start.
            var streamWriter = new StreamWriter(memoryStream);
            streamWriter.Write((string) value);
            streamWriter.Flush();
            memoryStream.Seek(0, SeekOrigin.Begin);
            return memoryStream;
        }
    }
}
