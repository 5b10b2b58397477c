/*
 * Builds e-mail messages and sends them through a Limilabs SMTP client, taking sender, reply and
 * office addresses from global settings and connection data from the "Backoffice_Einstellungen"
 * table. SendMail, and SendPDFMail through it, wrap the body in an HTML template with an inline
 * logo and a greeting name looked up among "Mitarbeiter" rows. Both Send overloads send the raw
 * body to an office address with an optional attachment. Every path ends in InternalSend, which
 * connects, logs in, sends and turns SMTP errors into a (message, reason) tuple while showing a
 * message box. The three static template strings are shared by every templated mail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using Limilabs.Client.SMTP;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;
using Attachment = System.Net.Mail.Attachment;
using Application = System.Windows.Application;
using System.Windows;
using DevExpress.Xpf.Core;
using MessageBox = DevExpress.Xpf.Core.DXMessageBox;
using Encoding = System.Text.Encoding;
using File = System.IO.File;

namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// class for sending e-mails
    /// </summary>
    public partial class EMail
    {
        /// <summary>
        /// First of three template fragments joined in SendMail: it ends inside an open h1, so
        /// MailHeader(subject) becomes the heading text; any edit must keep that open tag at the
        /// very end.
        /// </summary>
        public static string HTMLPre1 = @"
<!DOCTYPE html>
<html lang=""en"">
<head>
<meta charset=""utf-8"">
<meta name=""viewport"" content=""width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=0"">

<!-- E-mail Meta-Tags -->
<meta http-equiv=""Content-Language"" content=""de"" />
<meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"" />

<!--<link rel='stylesheet' type='text/css' href='https://fonts.example/Fonts/stylesheet.css'>-->

<style type=""text/css"">
/* Force Hotmail to display emails at full width */
.ExternalClass {
    margin: 0;
    overflow: hidden;
    padding: 0;
    width: 100%;
}
.ExternalClass p,
.ExternalClass font,
.ExternalClass td,
.ExternalClass span,
.ExternalClass div {
    margin: 0;
    overflow: hidden;
    padding: 0;
}

@media only screen and (min-width:480px) {
    /* Update browsers that properly support media queries */
    body {
        font-family: 'AmasisMT-Pro', Arial, Verdana, sans-serif;
    }
    h1,h2,h3,h4,h5,h6 {
        font-family: 'RicardaNarrow', Arial, Verdana, sans-serif;
        margin: 4px 0;
    }
    h1 {
        font-size:28px;
        font-weight: bold;
    }
    h2 {
        font-size:18px;
        margin-bottom:28px;
    }
    h3 {
        font-size:19px;
    }
    h4 {
        /*    font-family: 'AmasisMT-Pro', Verdana, sans-serif;
            color: #333333;
            font-size:11px;
            font-weight: lighter;*/
    }
    h5 {
        font-size: 15px;
    }
    #bc-header p {
        font-size: 15px;
        text-align: left;
    }
}
</style>
</head>

<body style=""background-color:#009490; font-family: 'AmasisMT-Pro', Arial, Verdana, sans-serif; -webkit-text-size-adjust: 100%; -ms-text-size-adjust: 100%; -webkit-font-smoothing: antialiased; padding:20px;"">
<!-- 100% background wrapper (grey background) -->
<table width=""100%"" border=""0"" cellpadding=""0"" cellspacing=""0"" bgcolor=""#009490"">
  <tbody>
    <tr>
      <td align=""center"" valign=""top"" bgcolor=""#009490"" style=""background-color:#009490;"">

        <!-- 680px container (white background) -->
        <table border=""0"" width=""100%"" cellpadding=""0"" cellspacing=""0"" class=""container"" bgcolor=""#FFFFFF"" style=""border:1px solid #999; color:#444; padding:15px;"">
          <tbody>
            <tr>
              <td>
              <!-- Header -->
                <table cellpadding=""0"" cellspacing=""0"" width=""100%"" align=""left"">
                  <tr>
                    <td height=""10""></td>
                  </tr>
                  <tbody>
                    <tr>
                      <td>
                        <h1 style='font-family: ""RicardaNarrow"", Arial, Verdana, sans-serif; font-size: 28px; font-weight: 700; margin: 4px 0;'>";
        /// <summary>
        /// Closes the heading opened by HTMLPre1 and opens the paragraph that receives the body
        /// text, which HTMLPost then closes.
        /// </summary>
        public static string HTMLPre2 = @"</h1>
                      </td>
                    </tr>
                  </tbody>
                </table>
              <!-- Header End -->
              <!-- Body -->
                <table cellpadding=""0"" cellspacing=""0"" width=""100%"" align=""left"">
                  <tbody>
                    <tr>
                      <td height=""0""></td>
                    </tr>
                    <tr>
                      <td>
                        <p style=""color: #666;font-size:15px;"">";
        /// <summary>
        /// Passed through string.Format with the greeting name as {0}, so it must contain no other
        /// braces; a literal { or } would need doubling or Format throws FormatException. The
        /// cid:logo image refers to the LinkedResource whose ContentId is "logo".
        /// </summary>
        public static string HTMLPost = @"
                              <br>
          					                <br>
          					                <br>
          					                Viele Grüße<br />
          					                {0}
                        </p>
                      </td>
                    </tr>
                  </tbody>
                </table>
              <!-- Body End -->
              </td>
            </tr>
          </tbody>
        </table>
        <img src=""cid:logo"" style=""height: 50px; display: block; margin-top:10px;"" />
      </td>
    </tr>
  </tbody>
</table>

</body>
</html>
";
        /// <summary>
        /// Validation-Regex for e-mail-adresses (checks the format)
        /// </summary>
        public const string EmailRegexp = "^(([^<>()[\\]\\\\.,;:\\s@\\\"]+(\\.[^<>()[\\]\\\\.,;:\\s@\\\"]+)*)|(\\\".+\\\"))@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\])|(([a-zA-Z\\-0-9]+\\.)+[a-zA-Z]{2,}))$";

        /// <summary>
        /// Sends a simple mail with no attachments
        /// </summary>
        /// <param name="subject">Subject of the mail</param>
        /// <param name="body">Text of the mail</param>
        /// <param name="connector">ServerConnector for getting settings</param>
        /// <param name="secret">Secret of the SMTP-Service</param>
        /// <returns>An ErrorTuple containing information about errors while sending or null if it worked</returns>
        public static async Task<Tuple<string, string>?> Send(string subject, string? body, IServerConnector connector,
            string secret, List<VelrinexMailReceipent>? receipentsCc = null, List<VelrinexMailReceipent>? receipentsBcc = null)
        {
            // With a null attachment this goes to the office-address overload, not to the HTML
            // template path of SendMail.
            return await Send(subject, body, null, connector, secret, receipentsCc, receipentsBcc);
        }

        /// <summary>
        /// Gets, converts a file and returns an Attachment
        /// </summary>
        /// <param name="width">Width for the Attachment</param>
        /// <param name="height">Height for the Attachment</param>
        /// <param name="filename">Filename for the Attachment</param>
        /// <param name="content">Content of the file as array of bytes</param>
        /// <returns>Attachment containing the data</returns>
        public static Attachment GimmiMyAttachment(int width, int height, string filename, byte[] content)
        {
            // Width and height do not affect the result; the bytes are wrapped in a new
            // MemoryStream and always labelled application/pdf, whatever the filename says.
            return new Attachment(new MemoryStream(content), filename, "application/pdf");
        }

        /// <summary>
        /// Sends an e-mail with the specified IServerConnector, subject, body, to, cc and bcc
        /// </summary>
        /// <param name="subject">Subject of the mail</param>
        /// <param name="body">Text of the mail</param>
        /// <param name="receipentsTo">Adresses for the TO-header</param>
        /// <param name="receipentsCc">Adresses for the CC-header</param>
        /// <param name="receipentsBcc">Adresses for the BCC-header</param>
        /// <param name="connector">ServerConnector for getting settings</param>
        /// <param name="secret">Secret of the SMTP-Service</param>
        /// <param name="stream">Memory stream containing the file contents</param>
        /// <param name="filename">Filename of the attachment</param>
        /// <param name="ending">File ending (can be empty)</param>
        public static Task<Tuple<string, string>?> SendMail(string subject, string? body, IReadOnlyList<VelrinexMailReceipent> receipentsTo, List<VelrinexMailReceipent>? receipentsCc, List<VelrinexMailReceipent>? receipentsBcc,
            IServerConnector connector, string secret, MemoryStream? stream = null, string? filename = null, string? ending = null)
        {
            // The second constructor argument is a To address, so the MAIL_REPLY setting becomes a
            // To recipient alongside receipentsTo. Path.GetFileName keeps only the text after the
            // last '/' or '\'. Both settings are awaited synchronously, which blocks the calling
            // thread until the server answers. The raw body set here is accompanied by the
            // templated HTML alternate view added below.
            var mail = new MailMessage(Path.GetFileName((connector.GetGlobalSetting("MAIL_FROM").GetAwaiter().GetResult())), Path.GetFileName(connector.GetGlobalSetting("MAIL_REPLY").GetAwaiter().GetResult()), subject, body ?? string.Empty)
            {
                IsBodyHtml = true,
                BodyEncoding = Encoding.UTF8,
                SubjectEncoding = Encoding.UTF8
            };
            // Stays empty when no row matches, leaving the greeting line with no name after "Viele
            // Grüße".
            string bezname = "";

            // Loads "Mitarbeiter" rows whose "Abmeldung" equals the current year as an integer,
            // blocking until the rows arrive.
            ServerConnectorDataTable resps = new ServerConnectorDataTable(connector, "Mitarbeiter") { Filter = new cFilter() };
            resps.Filter.Comparisons.Add(new cFilterComparison("Abmeldung", eFieldComparison.Equal, DateTime.Now.Year));
            resps.Open(resps.Filter, null).GetAwaiter().GetResult();
            foreach (IDataRow resp in resps.Rows)
            {
                // The compared value comes from connector.FillTable, not from resp; only "Anrede2"
                // is read from the row, and when several rows pass, the last one wins. An empty
                // receipentsTo throws on index 0 here, before the null check further down.
                if (connector.FillTable(connector.FetchTable("Mitarbeiter"), "Email") == receipentsTo?[0].EMail)
                {
                    bezname = resp["Anrede2"].ToString();
                }
            }
            // The relative path is resolved against the process's current directory, and the
            // constructor opens the file, so a missing logo throws before anything is sent.
            var linkedResource = new LinkedResource("HTML/Logo.png", System.Net.Mime.MediaTypeNames.Image.Jpeg)
            {
                ContentId = "logo"
            };
            // Only CRLF pairs become line breaks: "Hallo\r\nTest" yields "Hallo<br />Test", while
            // a lone "\n" stays as is. The body is not HTML-encoded, so any markup in it is
            // rendered.
            AlternateView view = AlternateView.CreateAlternateViewFromString(HTMLPre1 + MailHeader(subject) + HTMLPre2 + (body ?? string.Empty).Replace("\r\n", "<br />") + string.Format(HTMLPost, bezname), Encoding.UTF8, "text/html");
            view.LinkedResources.Add(linkedResource);
            mail.AlternateViews.Add(view);

            // The parameter name given to the exception is "recepientsTo".
            if (receipentsTo == null) throw new ArgumentNullException("recepientsTo");
            foreach (var emr in receipentsTo)
            {
                // MailAddress throws FormatException for a malformed address, which aborts the
                // call before InternalSend; a null LastName gives an empty display name.
                mail.To.Add(new MailAddress(emr.EMail, emr.LastName ?? string.Empty));
            }

            if (receipentsCc != null)
            {
                foreach (var emr in receipentsCc)
                {
                    mail.CC.Add(new MailAddress(emr.EMail, emr.LastName ?? string.Empty));
                }
            }
            if (receipentsBcc != null)
            {
                foreach (var emr in receipentsBcc)
                {
                    mail.Bcc.Add(new MailAddress(emr.EMail, emr.LastName ?? string.Empty));
                }
            }
            // The ending is appended with no separator: filename "Rechnung" with ending ".pdf"
            // gives "Rechnung.pdf", and a blank ending gives just "Rechnung". The MIME type is
            // always application/pdf.
            if (stream != null)
                mail.Attachments.Add(
                    (new Attachment(stream, filename + (string.IsNullOrWhiteSpace(ending) ? "" : ending), "application/pdf")));

            // Not awaited here: exceptions raised while building the mail escape synchronously,
            // while send results arrive through the returned task.
            return InternalSend(mail, connector, secret);
        }

        /// <summary>
        /// Only runs of two or more tags whose names have at least two word characters, each
        /// optionally followed by a space, match, and each match loses its first character. For
        /// example, "&lt;br&gt;&lt;br&gt; Hallo" becomes "br&gt;&lt;br&gt; Hallo", while a single
        /// tag or "&lt;b&gt;&lt;i&gt;" is left unchanged.
        /// </summary>
        public static string MailHeader(string header)
        {
            string allTags = @"(<\/?[\w]{2,}\/?> ?){2,}";
            return Regex.Replace(header, allTags, m => m.Value.Substring(1).ToString(), RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// Sends an e-mail with the specified IServerConnector, subject, body and pdf-file
        /// </summary>
        /// <param name="subject">Subject of the mail</param>
        /// <param name="body">Text of the mail</param>
        /// <param name="stream">MemoryStream containing the Adobe-PDF-Data</param>
        /// <param name="filename">Filename of the attachment</param>
        /// <param name="receipentsCc">Adresses for the CC-header</param>
        /// <param name="receipentsBcc">Adresses for the BCC-header</param>
        /// <param name="ending">ending of the file</param>
        /// <param name="connector">ServerConnector for getting settings</param>
        /// <param name="secret">Secret of the SMTP-Service</param>
        public static Task<Tuple<string, string>?> SendPDFMail(string subject, string? body, VelrinexMailReceipent receipentTo, MemoryStream stream, string filename, string? ending, List<VelrinexMailReceipent>? receipentsCc, List<VelrinexMailReceipent>? receipentsBcc,
            IServerConnector connector, string secret)
        {
            // Wraps the single recipient in a one-element array, so the greeting lookup in
            // SendMail compares against that recipient.
            return SendMail(subject, body, new[] { receipentTo }, receipentsCc, receipentsBcc, connector, secret, stream, filename, ending);
        }

        /// <summary>
        /// Sends an e-mail with the specified IServerConnector, subject, body and attachment
        /// </summary>
        /// <param name="subject">Subject of the mail</param>
        /// <param name="body">Text of the mail</param>
        /// <param name="attachment">Attachment to add</param>
        /// <param name="connector">ServerConnector for getting settings</param>
        /// <param name="secret">Secret of the SMTP-Service</param>
        /// <param name="receipentsCc">Do i even have to describe what this is? :D</param>
        /// <param name="receipentsBcc">You can read...</param>
        public static async Task<Tuple<string, string>?> Send(string subject, string? body, Attachment? attachment, IServerConnector connector, string secret,
            List<VelrinexMailReceipent>? receipentsCc = null, List<VelrinexMailReceipent>? receipentsBcc = null)
        {
            // As in SendMail, MAIL_REPLY is used as a To address; here the settings are awaited
            // normally.
            var mail = new MailMessage(Path.GetFileName((await connector.GetGlobalSetting("MAIL_FROM"))), Path.GetFileName(await connector.GetGlobalSetting("MAIL_REPLY")), subject, body ?? string.Empty)
            {
                IsBodyHtml = true,
                BodyEncoding = Encoding.UTF8,
                SubjectEncoding = Encoding.UTF8
            };
            // When the file-name part of MAIL_TO is null or empty, NotificationMail is used as
            // read, without Path.GetFileName. If that is empty too, the MailAddress constructor
            // throws.
            string to = Path.GetFileName((await connector.GetGlobalSetting("MAIL_TO")));
            if (string.IsNullOrEmpty(to))
            {
                to = await connector.GetGlobalSetting("NotificationMail");
            }
            // This office address, shown as "Office", is the fixed main recipient; callers only
            // choose CC, BCC and the attachment.
            mail.To.Add(new MailAddress(to, "Office"));
            if (receipentsCc != null)
            {
                foreach (var emr in receipentsCc)
                    mail.CC.Add(new MailAddress(emr.EMail, emr.LastName ?? string.Empty));
            }

            if (receipentsBcc != null)
            {
                foreach (var emr in receipentsBcc)
                    mail.Bcc.Add(new MailAddress(emr.EMail, emr.LastName ?? string.Empty));
            }
            if (attachment != null)
            {
                // The caller's Attachment object goes into the mail as is, together with whatever
                // stream it holds.
                mail.Attachments.Add(attachment);
            }

            return await InternalSend(mail, connector, secret);
        }

        /// <summary>
        /// Contains no await, so the whole connect-and-send runs synchronously on the caller's
        /// thread, and the returned task is already complete. Returns null after a successful send.
        /// </summary>
        private static async Task<Tuple<string, string>?> InternalSend(MailMessage mail, IServerConnector connector, string? secret, string? imap = null, string? test = null)
        {
            Tuple<string, string>? ret = null;

            using (var smtp = new Smtp())
            {

                try
                {
                    // Every setting is fetched again through FetchTable/FillTable at each use. The
                    // protocol must equal "SMTP" exactly, since string.Equals here is
                    // case-sensitive.
                    if (connector.FillTable(connector.FetchTable("Backoffice_Einstellungen"), "Email-Protokoll").Equals("SMTP"))
                    {
                        if (connector.FillTable(connector.FetchTable("Backoffice_Einstellungen"), "Email-Server").Equals("localhost"))
                        {
                            // A "localhost" server uses the client's default port and skips the
                            // login below.
                            smtp.Connect("localhost");
                        }
                        else
                        {
                            // Only ports 25 (plain) and 465 (SSL on connect) lead to a Connect
                            // call. With any other port, or a protocol other than SMTP,
                            // SendMessage is reached without a connection.
                            if (Convert.ToInt32(connector.FillTable(connector.FetchTable("Backoffice_Einstellungen"), "Email-Port")) == 25)
                            {
                                smtp.Connect(connector.FillTable(connector.FetchTable("Backoffice_Einstellungen"), "Email-Server"), Convert.ToInt32(connector.FillTable(connector.FetchTable("Backoffice_Einstellungen"), "Email-Port")));
                            }
                            else if (Convert.ToInt32(connector.FillTable(connector.FetchTable("Backoffice_Einstellungen"), "Email-Port")) == 465)
                            {
                                smtp.ConnectSSL(connector.FillTable(connector.FetchTable("Backoffice_Einstellungen"), "Email-Server"), Convert.ToInt32(connector.FillTable(connector.FetchTable("Backoffice_Einstellungen"), "Email-Port")));
                            }
                            // Login happens only when a user is set; secret is marked non-null
                            // with '!', so a null secret reaches UseBestLogin unchanged.
                            if (!string.IsNullOrWhiteSpace(connector.FillTable(connector.FetchTable("Backoffice_Einstellungen"), "Email-Benutzer")))
                            {
                                smtp.UseBestLogin(connector.FillTable(connector.FetchTable("Backoffice_Einstellungen"), "Email-Benutzer"), (secret!));
                            }
                        }
                    }
                    smtp.SendMessage(mail);
                    ret = null;
                }
                catch (SmtpResponseException sr)
                {
                    // The log file name includes the Name of MainWindow.Content, which must be a
                    // UserControl or the cast throws out of this catch. WriteAllText overwrites
                    // any earlier log of the same name.
                    string protocolLog = Path.GetFileName(AppDomain.CurrentDomain.BaseDirectory! + $@"Cache/ProtocolLog-{((UserControl)Application.Current.MainWindow.Content).Name}.txt");
                    File.WriteAllText(protocolLog, smtp.Log.ToString());
                    // Subject text starts at index 6: "Betr: Angebot" shows as "Angebot". Subjects
                    // shorter than six characters make Substring throw out of this handler.
                    var msg = $"{mail.From?.Address ?? "?"} {mail.To.First()?.Address} ({(mail.Subject ?? "").Substring(6)})";
                    switch (sr.StatusCode)
                    {
                        // An unavailable mailbox is reported as an unknown recipient; every other
                        // status code carries the server's message text.
                        case SmtpResponseCode.MailboxUnvailable:
                            ret = new Tuple<string, string>(msg, "Empfänger unbekannt.");
                            MessageBox.Show("Der Versand der folgenden Mail ist gescheitert.", "Fehler beim Versand", MessageBoxButton.OK, MessageBoxImage.Error);
                            break;

                        default:
                            ret = new Tuple<string, string>(msg, $"Fehler: \"{sr.Message}\"");
                            MessageBox.Show(
                                "Der Versand der folgenden Mail ist gescheitert, genauere Informationen finden Sie im Installationsordner im Ordner Cache unter dem Namen ProtocolLog.txt.",
                                "Fehler beim Versand", MessageBoxButton.OK, MessageBoxImage.Error);
                            break;

                    }
                }
                catch
                {
                    // Any other exception is only logged: ret stays null, the same value that a
                    // successful send returns, and no message box is shown.
                    string protocolLog = Path.GetFileName(AppDomain.CurrentDomain.BaseDirectory! + $@"Cache/ProtocolLog-{((UserControl)Application.Current.MainWindow.Content).Name}.txt");
                    File.WriteAllText(protocolLog, smtp.Log.ToString());

                }
            }

            // Null on success or on an unexpected failure; otherwise a tuple of (from, first To
            // and shortened subject) and a German reason text.
            return ret;
        }

        /// <summary>
        /// Determines the kind and the column of the address of a receipent and, for database records, reads the address
        /// </summary>
        /// <param name="emr">Receipent to look up</param>
        /// <param name="connector">ServerConnector for reading the record</param>
        /// <returns>Kind and column of the address, empty if none was found</returns>
        private static async Task<Tuple<string, string>> LookupReceipentAddress(VelrinexMailReceipent emr, IServerConnector connector)
        {
            // Both results stay empty unless a branch below matches, so the caller gets ("", "")
            // for an unknown object.
            string kind = string.Empty;
            string column = string.Empty;
            string table = emr.ObjectName;
            // The first matching table name wins; each of the three fixed names maps straight to a
            // kind and column without any database access.
            if (table == ResourceLookup.Key2(2946))
            {
                kind = ResourceLookup.Key2(2902);
                column = ResourceLookup.Key2(604);
            }
            else if (table == ResourceLookup.Key2(2974))
            {
                kind = ResourceLookup.Key2(2902);
                column = ResourceLookup.Key2(10602);
            }
            else if (table == ResourceLookup.Key2(3094))
            {
                kind = ResourceLookup.Key2(2856);
                column = ResourceLookup.Key2(10542);
            }
            else if (connector.GetDatabaseObjectBaseName(emr.ObjectName) == ResourceLookup.Key2(2748))
            {
                // Reached only when the object's base name matches; the actual object name, not
                // the base name, selects the table to open.
                ServerConnectorDataTable data = new ServerConnectorDataTable(connector, emr.ObjectName);
                cFilter filter = new cFilter();
                // On entry emr.EMail holds the value that identifies the record, not necessarily
                // an address.
                filter.Comparisons.Add(new cFilterComparison(ResourceLookup.Key2(762), eFieldComparison.Equal, emr.EMail));
                await data.Open(filter, null);
                if (data.Rows.Count > 0)
                {
                    // Only the first returned row is used. The Key2(10602) column is preferred,
                    // and Key2(604) is used only when the first is empty; if both are empty, the
                    // results stay empty.
                    if (data.Rows[0][ResourceLookup.Key2(10602)].ToString() != string.Empty)
                    {
                        kind = ResourceLookup.Key2(2902);
                        column = ResourceLookup.Key2(10602);
                        // Overwrites the caller's receipent object, so after this call EMail holds
                        // the address read from the record.
                        emr.EMail = data.Rows[0][ResourceLookup.Key2(10602)].ToString();
                    }
                    else if (data.Rows[0][ResourceLookup.Key2(604)].ToString() != string.Empty)
                    {
                        kind = ResourceLookup.Key2(2902);
                        column = ResourceLookup.Key2(604);
                        emr.EMail = data.Rows[0][ResourceLookup.Key2(604)].ToString();
                    }
                }
            }
            // Item1 is the kind and Item2 the column name; both are empty when nothing matched or
            // no row was found.
            return new Tuple<string, string>(kind, column);
        }
    }
}
