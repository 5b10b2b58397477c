// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a routed event a handler
// can cancel.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }
}
