// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the suite's message
// box, shown as the framework's message box.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }
    }
}
