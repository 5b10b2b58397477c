/*
 * Reads two local settings on each call and passes the message to the Thunderbird or Outlook
 * sender, or shows a localized dialog when the settings give no sendable combination.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.Wpf.Localization;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.App;
using Velrinex.Client.Common.Logging;

using Velrinex.Client.Common.Localization;
using Velrinex.Types;


namespace Velrinex.Client.Windows.Basics.Mail
{
    public partial class EMail
    {
        /// <summary>
        /// Routes the mail to an office integration chosen by the local EmailSetting (the mail
        /// dialect) and OfficeType. An unmatched dialect falls through every check, so nothing is
        /// sent and no message is shown.
        /// </summary>
        public static void SendMailWithEmailClient(string subject, string body, string to, List<string> files, bool html = false, bool display = true)
        {
            // The same debug entry is written again on exit, so each call leaves a matching pair
            // in the log.
            Log.Debug(typeof(EMail), MethodBase.GetCurrentMethod().Name);
            string maildial = LocalSettings.Instance.Settings.EmailSetting;
            // String == compares ordinally and case-sensitively, so a differently cased setting
            // matches nothing; the checks are separate ifs, but one value can equal only one
            // literal, so at most one branch runs.
            if (maildial == ("Generali Office"))
            {
                VelrinexDialog.Show(App.Instance.GetServerLocalizedText("Mail sending is not supported with this office spec! Please enhance your db"), DialogButtons.Ok);
            }
            if (maildial == ("Winword Normal"))
            {
                string officetype = LocalSettings.Instance.Settings.OfficeType;
                if (officetype == ("Word"))
                {
                    SendMailThunderbird(subject, body, to, files, html, display);
                }
                if (officetype == ("LibreOffice"))
                {
                    // Outlook gets null for the two parameters between the recipient and the file
                    // list.
                    SendMailOutlook(subject, body, to, null, null, files, html, display);
                }
                // A null OfficeType does not equal the empty string, so it shows no dialog and
                // sends nothing.
                if (officetype == (string.Empty))
                {
                    VelrinexDialog.Show(App.Instance.GetServerLocalizedText("officetype must not be null!"), DialogButtons.Ok);
                }
            }
            if (maildial == ("KMS"))
            {
                SendMailThunderbird(subject, body, to, files, html, display);
            }
            if (maildial == ("Platin"))
            {
                SendMailOutlook(subject, body, to, null, null, files, html, display);
            }

            Log.Debug(typeof(EMail), MethodBase.GetCurrentMethod().Name);
        }
    }

}
