/*
 * Four alignments along one axis, Start being the default zero.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Enums;
public enum Alignments
{
    Start,
    Center,
    End,
    Stretch,
}
