/*
 * Sends one e-mail to the address held in MailAdress through SMTP, using the sender address,
 * server, port, SSL flag and credentials of the connector's active client. Inline image sources
 * are taken from the body before sending. Failures are never rethrown; they are logged, optionally
 * shown in a message box, and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Wpf.Localization;

namespace Velrinex.Client.Windows.Basics.Mail
{
    public partial class EMail
    {

        public async Task<bool> SendEMailAsync(IServerConnector connector, string subject, string body,bool isHtml,string plainBody,List<MailAttachment> attachments,bool createDocument = false, bool showError = false)
        {
            // Stored before the try block so the catch branch can read the database name from it
            // when logging.
            serverConnector = connector;

            try
            {
                // An empty address fails early through the same catch path, so the caller gets
                // false rather than an exception.
                if (MailAdress.Length == 0)
                {
                    throw new Exception(Program.Localized("The mail has no address."));
                }

                copyAddress = subject;

                IActiveClientInfo activeClient = connector.GetActiveClientData();

                // The image sources found in the body are passed to the send call along with the
                // body itself.
                List<string> rec = ExtractImageSources( body,isHtml);

                MailMessage mailmsg = await  SendMailSMTP(activeClient.EMail, MailAdress, string.Empty, string.Empty, subject, body,plainBody, rec, isHtml,attachments, activeClient.Server, activeClient.Port, activeClient.SSL, activeClient.Username, activeClient.Password, createDocument);

                return true;
            }
            catch (Exception ex)
            {
                Log.Debug(this, ex, Program.Localized("The mail could not be sent.") +" ("+serverConnector.LoginData.Database+")");
                // With showError false, the only trace of a failure is the debug log entry.
                if (showError)
                {
                    string message;
                    // Names the recipient in the message when an address exists; the empty-address
                    // case shows only the exception text.
                    if (MailAdress.Length != 0)
                        message = Program.Localized("The mail to {0} could not be sent: {1}", MailAdress, ex.Message);
                    else
                        message = ex.Message;
                    ClientMethods.ShowMessageBox(message, 
                        MessageBoxButton.OK, MessageBoxImage.Information, null,true);
                }
                return false;
            }
        }
	}
}
