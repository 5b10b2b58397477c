namespace Velrinex.Client.Common.Parsing.Interfaces
{
    /// <summary>
    /// A one-colour brush, created from its colour text by ParsingHelpers.CreateSolidColorBrush.
    /// </summary>
    public interface IParsedSolidColorBrush : IParsedBrush
    {
    }
}
