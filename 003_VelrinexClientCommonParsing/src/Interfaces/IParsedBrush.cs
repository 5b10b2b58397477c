namespace Velrinex.Client.Common.Parsing.Interfaces
{
    /// <summary>
    /// A brush read from stored settings. The parsers only hold and hand on such brushes; the
    /// program creates them through the factories it gives ParsingHelpers.Init.
    /// </summary>
    public interface IParsedBrush
    {
    }
}
