/*
 * Threshold comparisons; None, at zero, stands before the two operators.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format.FormatElement;
public enum ThresholdComparisonTypes
{
    None,
    GreaterOrEqual,
    Greater
}
