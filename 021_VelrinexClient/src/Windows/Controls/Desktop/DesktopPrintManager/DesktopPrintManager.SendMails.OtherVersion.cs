/*
 * Sends e-mail through MailService using this class's Connector. SendMails sends one mail per guid
 * for a named object, SendMailHtml passes its recipients on to SendMail, and
 * SendMailHtmlWithIdentifier hands an existing mail's identifier to MailService.ForwardEMail.
 */
using Velrinex.Client.Windows.Basics.Mail;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        #region Public

        #region Mail

        public async Task SendMails(List<string> guids, string objectName, string subject, string body, string plainBody,
           List<MailAttachment>? attachments = null)
        {
            // Each send is awaited before the next starts, so mails go out one at a time; an empty
            // list sends nothing.
            foreach (var guid in guids)
            {
                // The last argument is true only when the list holds exactly one guid.
                await MailService.SendEMail(Connector, objectName, guid, subject, body, plainBody, true, attachments, (guids.Count == 1));
            }
        }

        public async Task<bool> SendMailHtml(string objectName,
          List<VelrinexMailReceipent> receipentsTo, List<VelrinexMailReceipent> receipentsCc, List<VelrinexMailReceipent> receipentsBcc,
          string subject, string body, string plainBody, List<MailAttachment>? attachments)
        {
            // Passes null and false for the two SendMail parameters that follow objectName.
            return await SendMail(objectName, null, false, receipentsTo, receipentsCc, receipentsBcc, subject, body, plainBody, attachments);
        }
        public async Task<bool> SendMailHtmlWithIdentifier(object fromEMailGuid, bool isForwarded, List<VelrinexMailReceipent> receipentsTo, List<VelrinexMailReceipent> receipentsCc, List<VelrinexMailReceipent> receipentsBcc,
            string subject, string body, string plainBody, List<MailAttachment> attachments)
        {
                    // isForwarded is passed through unchanged, and the remaining flags are fixed.
                    return await MailService.ForwardEMail(Connector, fromEMailGuid, isForwarded, receipentsTo, receipentsCc, receipentsBcc, subject, body, plainBody,
                        true, attachments, true, false);
        }

        #endregion

        #endregion
    }
}
