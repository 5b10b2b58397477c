/*
 * Prepares mail content for a dynamically typed mail item and launches Thunderbird. AddAttachments
 * adds each listed file to the item. The two signature readers look in the user's
 * Microsoft\Signatures folder under roaming AppData and take the first matching file, as .htm or
 * .txt. The HTML reader also attaches the referenced images to the item and rewrites their
 * references to cid: links, so it needs a live item. SendMailThunderbird builds a single -compose
 * argument and starts the command returned by ExtractMailClientCommand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Wpf.Localization;
using Velrinex.Types;
using Velrinex.Client.Common.App;

namespace Velrinex.Client.Windows.Basics.Mail
{
    public partial class EMail
    {
        static void AddAttachments(List<String> files, dynamic email)
        {
            // A null list adds nothing, and an empty list leaves the loop with no work.
            if (files == null) return;

            foreach (var file in files)
            {
                email.Attachments.Add(file);
            }
        }

        static String ReadSignatureHTML(dynamic email)
        {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                          + @"\Microsoft\Signatures";
            var sign = String.Empty;
            var di = new System.IO.DirectoryInfo(appData);
            // A missing folder, or one with no .htm files, yields an empty string and adds no
            // attachments.
            if (di.Exists == false)
                return sign;
            var files = di.GetFiles("*.htm");
            if (files.Length == 0) return sign;

            // Takes whichever .htm file GetFiles returns first, so with several signatures the
            // choice depends on the file system's listing order.
            var file = files[0];

            sign = new System.IO.StreamReader(file.FullName, System.Text.Encoding.Default).ReadToEnd();
            if (String.IsNullOrEmpty(sign)) return sign;

            sign = Regex.Replace(sign, "<unreadable>", String.Empty, RegexOptions.Singleline);
            // The signature name is the file name minus its extension, and is used to turn
            // relative resource paths into absolute paths under the Signatures folder.
            var name = file.Name.Replace(file.Extension, String.Empty);
            sign = sign.Replace(name + "<unreadable>", appData + "<unreadable>" + name + "<unreadable>");
            if (sign.Contains("<unreadable>") == false) return sign;

            int i = 0;
            // Distinct keeps one attachment per matched reference even when the same path appears
            // several times.
            foreach (var m in Regex.Matches(sign, "3.w.", RegexOptions.IgnoreCase).OfType<Match>().Select(m => m.Value).Distinct().ToList())
            {
                var fileName = appData + @"\" + m.Replace("<unreadable>", @"\");
                var fi = new System.IO.FileInfo(fileName);

                var s = email.Attachments.Add(fileName, 5, null, String.Empty);
                // The running counter keeps generated names unique. For example, two images named
                // logo.png become logo.png0 and logo.png1.
                var file_name = String.Format("{0}{1}", fi.Name, i++);
                sign = sign.Replace(m, String.Format("cid:{0}", file_name));
                // Stores the same generated name on the attachment that the rewritten cid:
                // reference in the HTML uses.
                s.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001F", file_name);
            }
            return sign;
        }
        static String ReadSignaturePlain(dynamic email)
        {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                          + @"\Microsoft\Signatures";
            var di = new System.IO.DirectoryInfo(appData);
            var sign = String.Empty;
            if (di.Exists==false)
                return String.Empty;
            if (di.GetFiles("*.txt").Length > 0)
            {
                var file = di.GetFiles("*.txt")[0];

                sign = new System.IO.StreamReader(file.FullName, System.Text.Encoding.Default)
                    .ReadToEnd();
            }
            return sign;
        }

        public static void SendMailThunderbird(String subject, String body, string to, List<String> files, bool html = false, bool display = true)
        {
            var thunderbird = ExtractMailClientCommand();
            // If no command is found, a localized dialog is shown and nothing is launched.
            if (String.IsNullOrEmpty(thunderbird))
            {
                VelrinexDialog.Show(App.Instance.GetServerLocalizedText("Thunderbird ist noch nicht installiert."), DevExpress.Xpf.Core.DialogButtons.Ok);
                return;
            }

            var attachment = String.Empty;
            // Values are inserted inside single quotes without escaping.
            var argument = String.Format("to='{0}',subject='{1}',body='{2}'", to, subject, body);

            if (files != null)
            {
                files.ForEach(item => attachment += String.Format("file://{0},", item));

                if (String.IsNullOrEmpty(attachment) == false)
                {
                    attachment = attachment.Substring(0, attachment.LastIndexOf(",")); 

                    argument = String.Format("to='{0}',subject='{1}',body='{2}',attachment='{3}'",
                        to, subject, body, attachment);
                }

            }
            var startInfo = new ProcessStartInfo(thunderbird);
            // ArgumentList passes -compose and the built string as two separate arguments.
            startInfo.ArgumentList.Add("-compose");
            startInfo.ArgumentList.Add(argument);
            Process.Start(startInfo);
        }
    }
}
