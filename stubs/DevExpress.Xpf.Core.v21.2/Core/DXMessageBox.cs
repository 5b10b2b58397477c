// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the suite's message
// box, shown as the framework's message box. ShowAsync shows it without waiting, on the
// application's dispatcher; the owner and the four display options the callers pass as null are
// not used by the stand-in.
using System;
using System.Threading.Tasks;
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return MessageBox.Show(messageBoxText);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }

        public static Task<MessageBoxResult> ShowAsync(string messageBoxText, DialogButtons buttons, string? caption, MessageBoxImage icon, Window? owner, object? option1, object? option2, object? option3, object? option4, bool topmost)
        {
            var button = buttons switch
            {
                DialogButtons.OkCancel => MessageBoxButton.OKCancel,
                DialogButtons.YesNo => MessageBoxButton.YesNo,
                DialogButtons.YesNoCancel => MessageBoxButton.YesNoCancel,
                _ => MessageBoxButton.OK
            };
            Func<MessageBoxResult> show = () => owner != null
                ? MessageBox.Show(owner, messageBoxText, caption ?? string.Empty, button, icon)
                : MessageBox.Show(messageBoxText, caption ?? string.Empty, button, icon,
                    MessageBoxResult.None, topmost ? MessageBoxOptions.DefaultDesktopOnly : MessageBoxOptions.None);
            var dispatcher = Application.Current?.Dispatcher;
            return dispatcher != null ? dispatcher.InvokeAsync(show).Task : Task.FromResult(show());
        }
    }
}
