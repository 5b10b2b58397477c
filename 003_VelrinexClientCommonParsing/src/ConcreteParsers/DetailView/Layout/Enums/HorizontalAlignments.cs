namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Enums;
/// <summary>
/// Horizontal alignments, Left first and thus the zero default.
/// </summary>
public enum HorizontalAlignments
{
    Left,
    Center,
    Right,
    Stretch,
}
