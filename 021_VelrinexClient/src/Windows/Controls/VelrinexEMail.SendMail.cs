/*
 * Sends the message composed in this mail view, either through an Exchange connection or through
 * the email component's SendMail. It first checks recipients and subject. It then builds and sends
 * the message and, after a successful send, copies the message to the send folder. It deletes the
 * temporary file recorded in onCloseDeleteFile and closes the view if it is displayed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Limilabs.Mail;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Client.Windows.Mail;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexEMail.xaml
    /// </summary>
    public partial class VelrinexEMail : UserControl
    {
        /// <summary>
        /// When display is false the view is not shown on the desktop, so the desktop's window is
        /// recorded as owner; when true, the view is closed after sending.
        /// </summary>
        public async Task SendMailAsync(bool display)
        {
            ExchangeMessage message;

            if (!display)
            {
                SetOwner(Window.GetWindow(Desktop));
            }

            bool canSend = true;
            // Sending is blocked only when all three recipient boxes are empty; one address in to,
            // cc or bcc is enough.
            if (toBox.Receipents.Count == 0
                && ccBox.Receipents.Count == 0
                && bccBox.Receipents.Count == 0)
            {
                VelrinexMessageBox.Show(Properties.Resources.NoRecipients, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                canSend = false;
            }
            else if (TextBoxSubject.Text.Trim() == string.Empty
                     && VelrinexMessageBox.Show(Properties.Resources.SendWithoutSubjectQuestion, MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
            {
                // The question is asked only for a blank subject, including whitespace such as "
                // "; any answer other than Yes blocks sending.
                canSend = false;
            }

            message = null;
            // The Exchange message is built before canSend is checked, and is sent only if the
            // URL, username and password are all non-empty.
            if (UseExchange)
            {
                message = new ExchangeMessage(new ExchangeServerConnection(ExchangeUrl, ExchangeUsername, ExchangePassword));
                message.Recipients = toBox.Receipents.Select(r => r.EMail).ToList();
                message.Bcc = bccBox.Receipents.Select(r => r.EMail).ToList();
                message.Cc = ccBox.Receipents.Select(r => r.EMail).ToList();
                message.Subject = TextBoxSubject.Text;
                message.Body = ExtractBody(display);
                message.From = From;
            }

            if (canSend
                && UseExchange
                && !string.IsNullOrEmpty(ExchangeUrl)
                && !string.IsNullOrEmpty(ExchangeUsername)
                && !string.IsNullOrEmpty(ExchangePassword))
            {
                await MailHelper.SendMessage(message);
            }
            else
            {
                // With Exchange selected but a connection setting empty, or with sending blocked,
                // the method ends here without sending or closing.
                if (UseExchange || !canSend)
                {
                    return;
                }

                bool sent = await email.SendMail(
                    Connector,
                    FromEMailGUID,
                    IsForwarded,
                    toBox.Receipents,
                    ccBox.Receipents,
                    bccBox.Receipents,
                    TextBoxSubject.Text,
                    ExtractBody(display),
                    bodyBox.PlainText,
                    contentType == EContentType.HTML,
                    GetAttachmentList(),
                    true,
                    true);
                // A failed send returns before the folder copy, file deletion and close, so the
                // view stays open.
                if (!sent)
                {
                    return;
                }
            }

            if (!string.IsNullOrEmpty(GetSendFolder()))
            {
                message.CopyToFolder(GetSendFolder());
            }

            try
            {
                // A failed deletion is only logged, so the view still closes afterwards.
                if (!string.IsNullOrEmpty(onCloseDeleteFile))
                {
                    File.Delete(onCloseDeleteFile);
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex, "The temporary file could not be deleted.");
            }

            if (display)
            {
                await Desktop.CloseElement(this, false, true);
            }
        }

        /// <summary>
        /// Set only by SetOwner, which runs for sends without display.
        /// </summary>
        private Window ownerWindow;

        /// <summary>
        /// The window the view belongs to while it sends without being displayed (SendMailAsync
        /// with display false).
        /// </summary>
        private void SetOwner(Window owner)
        {
            ownerWindow = owner;
        }
    }
}
