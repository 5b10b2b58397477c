/*
 * Sends one e-mail through the SMTP settings of the connector's active client and tells the user
 * the outcome. The method joins each recipient list into a semicolon-separated string and rejects
 * any recipient whose address is blank. It then hands the bodies, image sources, attachments and
 * server data to SendMailSMTP and saves a journal entry built from GetMailMessage. The connector,
 * the To string and the subject are kept in instance fields of the partial class. Journal failures
 * are only logged, while any other exception makes the method return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Windows.Basics.Mail
{
    public partial class EMail
    {
        #region private methods

        /// <summary>
        /// Returns true when no exception escapes, including the case where bodyText selects the
        /// error message below. Any exception anywhere in the try block returns false.
        /// </summary>
        private async Task<bool> send(
            IServerConnector connector,
            string subject,
            string body,
            string plainBody,
            bool isHtml,
            List<VelrinexMailReceipent> receipentsTo,
            List<VelrinexMailReceipent> receipentsCc,
            List<VelrinexMailReceipent> receipentsBcc,
            List<MailAttachment> attachments,
            bool showError
        )
        {
            serverConnector = connector;

            try
            {
                MailAdress = string.Empty;
                if (receipentsTo != null)
                {
                    foreach (VelrinexMailReceipent receitent in receipentsTo)
                    {
                        // Trimming ';' after each append drops the leading separator. For "a@x"
                        // then "b@y", the string goes from ";a@x" to "a@x", then to "a@x;;b@y"?
                        // No: it goes from "a@x;b@y", which stays as is.
                        MailAdress = MailAdress + ";" + receitent.EMail;
                        MailAdress = MailAdress.Trim(';');

                        // The check runs after the address is appended, so a blank entry throws
                        // after earlier ones are already in MailAdress. A null EMail makes Trim
                        // throw, which also ends in the catch block.
                        if (!(receitent.EMail.Trim().Length > 0))
                        {
                            throw new Exception(Program.Localized("Mailaddress is Missing in Receipent: {0}", receitent.EMail));
                        }
                    }

                    MailAdress = MailAdress.Trim(';');
                }

                string cc = string.Empty;
                if (receipentsCc != null)
                {
                    foreach (VelrinexMailReceipent receitent in receipentsCc)
                    {
                        // Joined the same way as the To list. Unlike the To list, no final trim is
                        // needed because each step already trims.
                        cc = cc + ";" + receitent.EMail;
                        cc = cc.Trim(';');

                        if (!(receitent.EMail.Trim().Length > 0))
                        {
                            throw new Exception(Program.Localized("Mailaddress is Missing in Receipent: {0}", receitent.EMail));
                        }
                    }
                }

                string bcc = string.Empty;
                if (receipentsBcc != null)
                {
                    foreach (VelrinexMailReceipent receitent in receipentsBcc)
                    {
                        bcc = bcc + ";" + receitent.EMail;
                        bcc = bcc.Trim(';');

                        if (!(receitent.EMail.Trim().Length > 0))
                        {
                            throw new Exception(Program.Localized("Mailaddress is Missing in Receipent: {0}", receitent.EMail));
                        }
                    }
                }

                copyAddress = subject;

                IActiveClientInfo clientInfo = connector.GetActiveClientData();

                // The extracted sources are passed to SendMailSMTP alongside the original body and
                // plain-text body.
                List<string> bodyLines = ExtractImageSources(body, isHtml);

                await SendMailSMTP(
                        clientInfo.EMail,
                        MailAdress, //TO
                        cc, // CC
                        bcc, // BCC
                        subject,
                        body,
                        plainBody,
                        bodyLines,
                        isHtml,
                        attachments,
                        clientInfo.Server,
                        clientInfo.Port,
                        clientInfo.SSL,
                        clientInfo.Username,
                        clientInfo.Password,
                        false);

                // The journal save has its own try block, so a failure after the mail was handed
                // off is logged and the user still gets the result message.
                try
                {
                    await SaveJournalEMail(serverConnector, subject, receipentsTo, receipentsCc, receipentsBcc, GetMailMessage());
                }
                catch (Exception ex)
                {
                    this.LogError(ex, nameof(send));
                    Console.WriteLine(ex.Message);
                }

                string message;
                // bodyText is an instance field. Any non-empty value turns the notice into an
                // error message, yet the method continues and returns true.
                if (bodyText != string.Empty)
                {
                    message = Program.Localized("Error sending Mail {0}", bodyText);
                }
                else
                {
                    message = Program.Localized("Mail sent");
                }

                ClientMethods.ShowMessageBox(message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);

                // Only inline attachments whose path lies under the temp directory are deleted
                // after sending. A null attachments list throws here, after the message box, and
                // leads to the catch block.
                foreach (MailAttachment attachment in attachments.Where(attachment => attachment.IsInline))
                {
                    if (attachment.File.StartsWith(ClientMethods.GetVelrinexTempDirectory())
                        || attachment.File.StartsWith(ClientMethods.GetVelrinexTempDirectory()))
                    {
                        File.Delete(attachment.File);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // MailAdress may be partly built here if a later list or step failed, so the message
                // can name only some of the recipients.
                this.LogError(e, nameof(send));
                // Logging happens regardless. showError only decides whether the user also sees a
                // dialog with the partial recipient string and the exception text.
                if (showError)
                {
                    ClientMethods.ShowMessageBox(
                        Program.Localized("Error sending Mail to {0}: {1}", MailAdress, e.Message),
                        MessageBoxButton.OK,
                        MessageBoxImage.Information,
                        null,
                        true);
                }
                return false;
            }
        }

        #endregion
    }
}
