using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client
{
    /// <summary>
    /// The client's message box, seen from every part of the client (namespace Velrinex.Client):
    /// each form of the call shows the <see cref="VelrinexDialog" />.
    /// </summary>
    public static class VelrinexMessageBox
    {
        public static MessageBoxResult Show(string message)
        {
            return Show(message, MessageBoxButton.OK, MessageBoxImage.None, null, true);
        }

        public static MessageBoxResult Show(string message, MessageBoxButton button, MessageBoxImage image,
            string additionalText, bool topmost)
        {
            return VelrinexDialog.Show(message, ToDialogButtons(button), null, null, null, null, additionalText, topmost, null, "Velrinex");
        }

        public static MessageBoxResult Show(Window owner, string message, string title, MessageBoxButton button,
            MessageBoxImage image)
        {
            return VelrinexDialog.Show(message, ToDialogButtons(button), null, null, null, null, null, false, null, title);
        }

        public static MessageBoxResult Show(string message, DialogButtons button, string title, MessageBoxImage image,
            string buttonOk = null, string buttonCancel = null, string buttonYes = null, string buttonNo = null,
            string additionalText = null, bool topmost = false)
        {
            return VelrinexDialog.Show(message, button, buttonOk, buttonCancel, buttonYes, buttonNo, additionalText, topmost, null,
                title ?? "Velrinex");
        }

        public static MessageBoxResult ShowYesNoCancel(string message)
        {
            return Show(message, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true);
        }

        private static DialogButtons ToDialogButtons(MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OKCancel:
                    return DialogButtons.OkCancel;
                case MessageBoxButton.YesNo:
                    return DialogButtons.YesNo;
                case MessageBoxButton.YesNoCancel:
                    return DialogButtons.YesNoCancel;
                default:
                    return DialogButtons.Ok;
            }
        }
    }
}
