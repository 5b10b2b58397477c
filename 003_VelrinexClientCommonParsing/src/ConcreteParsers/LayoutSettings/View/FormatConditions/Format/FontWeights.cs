/*
 * Font weight choices; None, at zero, is kept apart from Normal.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format;
public enum FontWeights
{
    None,
    Normal,
    Bold,
    Thin,
}
