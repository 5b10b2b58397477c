using System.Windows.Media;
using Velrinex.Client.Common.Parsing.Interfaces;

namespace Velrinex.Client
{
    /// <summary>
    /// The WPF brush behind a colour read from stored settings; Program.Start hands its
    /// constructor to the parsers. Colour text that WPF cannot read throws, which the parsers'
    /// safe converters turn into their default.
    /// </summary>
    public class ParsedSolidColorBrush : IParsedSolidColorBrush
    {
        public ParsedSolidColorBrush(string text)
        {
            Brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(text));
        }

        public SolidColorBrush Brush { get; }

        /// <summary>
        /// The colour as it is written back to the settings (#AARRGGBB).
        /// </summary>
        public override string ToString() => Brush.Color.ToString();
    }
}
