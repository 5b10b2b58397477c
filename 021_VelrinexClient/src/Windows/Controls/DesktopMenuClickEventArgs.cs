/*
 * Event arguments carrying one settable object, passed in at construction, to handlers.
 */
using System;

namespace Velrinex.Client.Windows.Controls;

public class DesktopMenuClickEventArgs : EventArgs
{
    public object Tag { get; set; }
    public DesktopMenuClickEventArgs(object tag) =>
        Tag = tag;
}
