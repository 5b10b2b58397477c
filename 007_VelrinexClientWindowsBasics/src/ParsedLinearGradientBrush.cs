using System.Windows.Media;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Brushes;
using Velrinex.Client.Common.Parsing.Interfaces;

namespace Velrinex.Client
{
    /// <summary>
    /// The WPF gradient behind a gradient brush read from stored settings; Program.Start hands its
    /// constructor to the parsers. Stops without a readable colour are left out.
    /// </summary>
    public class ParsedLinearGradientBrush : IParsedLinearGradientBrush
    {
        private readonly string rawText;

        public ParsedLinearGradientBrush(LinearGradientBrushXml xml)
        {
            rawText = xml.DxBrushRawStr;
            Brush = new LinearGradientBrush();
            foreach (var stop in xml.GradientStops)
            {
                if (stop.Color is ParsedSolidColorBrush color)
                {
                    Brush.GradientStops.Add(new GradientStop(color.Brush.Color, stop.Offset));
                }
            }
        }

        public LinearGradientBrush Brush { get; }

        /// <summary>
        /// The brush text as it was read, so it is written back unchanged.
        /// </summary>
        public override string ToString() => rawText;
    }
}
