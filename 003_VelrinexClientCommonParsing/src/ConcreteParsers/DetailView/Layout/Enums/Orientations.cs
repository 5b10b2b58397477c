/*
 * Two orientations; Horizontal is first, so it is the default.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Enums;
public enum Orientations
{
    Horizontal,
    Vertical,
}
