/*
 * Routed event arguments carrying one settable Header string, null unless assigned.
 */
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    public class TabItemHeaderEventArgs : RoutedEventArgs
    {
        public string Header { get; set; }
    }
}
