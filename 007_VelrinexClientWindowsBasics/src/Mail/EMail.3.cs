using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Velrinex.Client.Common.DataLayer.DBSchema;
using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.Basics._ErrorHandling;
using Velrinex.Client.Windows.Wpf.Localization;
using Velrinex.Client.Common.Contracts.Server.MailServer;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics.MessageForms;

using Velrinex.Client.Windows.Helpers;
using Velrinex.Helpers;
using Velrinex.Client.Common.Localization;
using Velrinex.Types;
using Velrinex.Client.Windows.Basics.WindowsForms;


namespace Velrinex.Client.Windows.Basics.Mail
{
    public partial class EMail
    {
        /// <summary>
        /// Routes the mail to an office integration chosen by Settings.MailDialect. An unmatched
        /// dialect falls through every check, so nothing is sent and no message is shown.
        /// </summary>
        public static void SendMailWithEmailClient(string subject, string body, string to, List<string> files, bool html = false, bool display = true)
        {
            Logger.Debug(MethodBase.GetCurrentMethod());
            string maildial = Settings.MailDialect;
            // Each dialect is tested with a separate if and not else-if, so at most one branch
            // matches because the values are distinct strings.
            if (maildial == ("Generali Office"))
            {
                Helpers.MessagePopup.Show(Translator.Instance["Mail sending is not supported with this office spec! Please enhance your db"]);
            }
            if (maildial == ("Winword Normal"))
            {
                string officetype = Settings.OfficeType;
                if (officetype == ("Word"))
                {
                    EMailWinword.SendMailWithWinword(subject, body, to, files, html, display);
                }
                if (officetype == ("LibreOffice"))
                {
                    // The two nulls fill the LibreOffice sender's extra parameters, which this
                    // entry point never supplies.
                    EMailWinwordLibreOffice.SendMailWithLibreOffice(subject, body, to, null, null, files, html, display);
                }
                // Only an empty OfficeType triggers the warning. Any other unknown value sends
                // nothing and stays silent.
                if (officetype == (string.Empty))
                {
                    Helpers.MessagePopup.Show(Translator.Instance["officetype must not be null!"]);
                }
            }
            if (maildial == ("KMS"))
            {
                EMailWinword.SendMailWithWinword(subject, body, to, files, html, display);
            }
            if (maildial == ("Platin"))
            {
                EMailWinwordLibreOffice.SendMailWithLibreOffice(subject, body, to, null, null, files, html, display);
            }

            Logger.Debug(MethodBase.GetCurrentMethod());
        }
    }

}
