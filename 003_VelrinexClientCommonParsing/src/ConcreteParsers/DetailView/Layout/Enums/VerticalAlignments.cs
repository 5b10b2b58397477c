/*
 * Vertical alignments, Top first and thus the zero default.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Enums;
public enum VerticalAlignments
{
    Top,
    Center,
    Bottom,
    Stretch,
}
