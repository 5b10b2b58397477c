/*
 * Font style choices; None, at zero, is kept apart from Normal.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format;
public enum FontStyles
{
    None,
    Normal,
    Italic,
    Oblique,
}
