/*
 * Kinds of threshold value; None, at zero, is the default.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format;
public enum ElementThresholdTypes
{
    None,
    Percent,
    Number
}
