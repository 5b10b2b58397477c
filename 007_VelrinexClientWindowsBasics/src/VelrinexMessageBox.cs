using System;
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

        /// <summary>
        /// The dialog's own order of arguments: button captions (null keeps the default caption) and
        /// the text behind the details button.
        /// </summary>
        public static MessageBoxResult Show(string message, DialogButtons button, string buttonOk, string buttonCancel,
            string buttonYes, string buttonNo, string additionalText)
        {
            return VelrinexDialog.Show(message, button, buttonOk, buttonCancel, buttonYes, buttonNo, additionalText);
        }

        /// <summary>
        /// A plain message under its own title, with an OK button.
        /// </summary>
        public static MessageBoxResult Show(string title, string message)
        {
            return VelrinexDialog.Show(message, DialogButtons.Ok, null, null, null, null, null, false, null, title);
        }

        /// <summary>
        /// Shows an exception to the user: the text as the message, the exception's message (and the
        /// place it was caught, if given) behind the details button.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string message, Exception exception, string position)
        {
            string additionalText = exception?.Message;
            if (!string.IsNullOrEmpty(position))
            {
                additionalText = string.IsNullOrEmpty(additionalText) ? position : additionalText + Environment.NewLine + position;
            }

            return VelrinexDialog.Show(message, DialogButtons.Ok, null, null, null, null, additionalText, false, null, null);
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
