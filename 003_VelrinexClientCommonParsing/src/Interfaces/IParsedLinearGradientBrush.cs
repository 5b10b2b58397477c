namespace Velrinex.Client.Common.Parsing.Interfaces
{
    /// <summary>
    /// A gradient brush, created from a LinearGradientBrushXml by
    /// ParsingHelpers.CreateLinearGradientBrush.
    /// </summary>
    public interface IParsedLinearGradientBrush : IParsedBrush
    {
    }
}
