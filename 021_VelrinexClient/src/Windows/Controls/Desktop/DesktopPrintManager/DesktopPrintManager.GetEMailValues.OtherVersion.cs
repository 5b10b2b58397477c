/*
 * Builds and shows an Outlook message when the Connector reports an e-mail account, taking the
 * body and receivers from the shared mailDesign; otherwise it hands a notice text to wx_helper1.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics.Mail;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        public async Task GetEMailValuesAsync(EMail eMail)
        {
            if (new EMail().HasAccount(Connector))
            {
                string bodyx = mailDesign.Body;
                List<string> receivers = mailDesign.ReceiversByName;

                // The awaited result is stored in the emailView field before
                // CreateOutlookNetMessage fills it and Display shows it, so both act on this new
                // message.
                emailView = await upload_helper(new VelrinexEMail(true), Release.Current);

                ProcessOutlookMessage.CreateOutlookNetMessage(emailView, mailDesign, bodyx, receivers, Connector, eMail);

                ProcessOutlookMessage.Display(emailView);
            }
            else
            {
                wx_helper1("Email wurde nicht angelegt", "Email wurde nicht angelegt",
                    CurrentRelease.Email, null, false, true);
            }
        }


    }
}
