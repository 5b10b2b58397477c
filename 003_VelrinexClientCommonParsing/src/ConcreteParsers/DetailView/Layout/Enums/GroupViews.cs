/*
 * Three ways a layout group is shown; Group is default zero.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Enums;
public enum GroupViews
{
    Group,
    GroupBox,
    Tabs
}
