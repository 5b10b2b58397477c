/*
 * Kinds of UI element that can be active. None and Unknown are distinct values, and None is the
 * default value zero.
 */
namespace Velrinex.Client.Windows.Controls.Desktop.Helpers
{
    public enum ActiveUiElementType
    {
        None,
        Unknown,
        Grid,
        DetailViewEx,
        CalendarV2,
        Email,
        LlViewer,
        XpsViewer,
        DesktopMenu,
        Dashboard,
        LuaContainer,
        PivotGrid,
    }
}
