using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// The element operations the desktop calls on the tab item that holds it
/// (VelrinexDesktop.RemoveElement). The desktop passes itself, and its element stack does the
/// work; the tab item may be null when the desktop sits in no tab control.
/// </summary>
public static class DesktopTabItemExtensions
{
    /// <summary>
    /// Closes the element on the desktop, with nothing taking its place. The close runs on after
    /// the call returns (the callers are synchronous), so true only says that it was started.
    /// </summary>
    public static bool RemoveElement(this TabItem tabItem, VelrinexDesktop desktop, UIElement element, bool dontCloseTab, bool jumpToParentTab)
    {
        _ = desktop.RemoveElementAsync(element, dontCloseTab, jumpToParentTab);
        return true;
    }
}
