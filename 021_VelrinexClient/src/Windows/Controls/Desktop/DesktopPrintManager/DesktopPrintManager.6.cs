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
        /// <summary>
        /// Loads the print design for a record (by guid) or creates one for an object type, writes
        /// its design text to the given file and returns the setting, with the busy indicator on
        /// meanwhile.
        /// </summary>
        public async Task<IObjectDesignSetting> ShowPrintDocumentNativeAsync(string guid, string objectName, string filename)
        {
            IObjectDesignSetting result = null;

            try
            {
                _parent.ShowLoadingInTab();

                // An empty guid means no stored design exists, so a new setting is built from the
                // object name instead.
                if (guid.Length == 0)
                {
                    result = await DocumentPrinter.CreateDesignSettingAsync(Connector, objectName, true, true, ObjectDesignings);
                }
                else
                {
                    result = await GetPrintDesignAsync(guid, false, Connector, filename);
                }

                // Throws if the lookup returned null; the finally block still clears the busy
                // indicator.
                await File.WriteAllTextAsync(filename, result.Value, Encoding.UTF8);
            }
            finally
            {
                _parent.CollapseLoadingInTab();
            }

            return result;
        }


        public async Task GetEMailValuesAsync(EMail eMail)
        {
            // Without a mail account no message is built; the user is only told the email was not
            // created.
            if (new EMail().HasAccount(Connector))
            {
                // Body and recipients are read before the await, so the message uses the design as
                // it was when the call started.
                string bodyx = mailDesign.Body;
                List<string> receivers = mailDesign.ReceiversByName;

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
