using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Wpf.Localization;

namespace Velrinex.Client.Windows.Basics.Mail
{
    public partial class EMail
    {

        /// <summary>
        /// Returns true once the message has been built, and false after any exception has been
        /// logged. Exceptions never propagate to the caller.
        /// </summary>
        public async Task<bool> SendEMailAsync(IServerConnector connector, string subject, string body,bool isHtml,string plainBody,List<MailAttachment> attachments,bool createDocument = false, bool showError = false)
        {
            // Stored in the field so the catch block can name the database in its log entry.
            serverConnector = connector;

            try
            {
                // An empty MailAccount fails before any recipients or message are built. The
                // exception message is then shown as it stands, because MailSendingFailed needs an
                // account to format.
                if (MailAccount.Length == 0)
                {
                    throw new Exception(SR.MailMissing);
                }

                copyAddress = subject;

                // The cast throws if the connector's direct database connector does not implement
                // IActiveClientInfo, and that failure is handled by the catch below.
                IActiveClientInfo activeClient = (IActiveClientInfo)connector.GetDirectDatabaseConnector();

                List<string> rec = CreateRecipients( body,isHtml);

                MailMessage mailmsg = await  GetMailMessageAsync(activeClient.MailAccount, MailAccount, string.Empty, string.Empty, subject, body,plainBody, rec, isHtml,attachments, activeClient.MailFallback, activeClient.MailImagePath, activeClient.MailImageMailingUid, activeClient.MailBackgroundColor, activeClient.MailUseImage, createDocument);

                return true;
            }
            catch (Exception ex)
            {
                Debug.Log(this, ex, SR.MailSendingFailed +" ("+serverConnector.DatabaseIdentifier.BaseName+")");
                // The error is always logged, but it is shown to the user only when the caller
                // asks for it.
                if (showError)
                {
                    string message;
                    if (MailAccount.Length != 0)
                        message = string.Format(SR.MailSendingFailed, MailAccount, ex.Message);
                    else
                        message = ex.Message;
                    Wpf.Utils.MessageBox.Show(message, 
                        MessageBoxButton.OK, MessageBoxImage.Information, null,true);
                }
                return false;
            }
        }
	}
}
