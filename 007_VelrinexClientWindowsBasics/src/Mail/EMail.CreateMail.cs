/*
 * Builds and sends an email over SMTP, then returns a second, unsent copy of the message for
 * recording. The sent message gets either a plain-text body or HTML via AddImageViews, plus
 * attachments opened from disk. The copy gets the same subject, encodings and attachments, with
 * its image content-id references rewritten. After sending, the copy is stored through
 * SetMailMessage and passed to CreateDocument. Failures are logged and their text kept in
 * bodyText, and the sent message is disposed whenever it was built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Threading.Tasks;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Basics.Mail
{
    public partial class EMail
    {
        public async Task<MailMessage> CreateMail(string body, string from, string subject, string to, string cc, string bcc, bool isHtml, List<string> images, List<MailAttachment> attachments, int port, string server, string username, string password, bool ssl, bool createDocument)
        {
            MailMessage message = null;
            MailMessage fMessage = null;
            // Clears the shared stored message and error text first, so a failing call leaves
            // nothing from an earlier call.
            SetMailMessage(null);
            bodyText = string.Empty;
            try
            {
                try
                {
                    // Keeps the raw body for the copy, which never gets image views, only the
                    // rewritten text.
                    string html = body;
                    message = BuildMailMessage(to, cc, bcc, from);
                    message.From=new MailAddress(from);
                    message.Subject = subject;
                    if (isHtml)
                    {
                        AddImageViews(body, images, message);
                    }
                    else
                    {
                        message.Body = body;
                        message.IsBodyHtml = false;
                    }
                    foreach (MailAttachment attachment in attachments)
                    {
                        System.IO.FileStream contentStream = new System.IO.FileStream(attachment.File, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        message.Attachments.Add(new System.Net.Mail.Attachment(contentStream, Path.GetFileName(attachment.FileName)));
                    }

                    // The copy is built separately because the sent message is disposed in the
                    // finally block.
                    MailMessage result = BuildMailMessage(to, cc, bcc, from);
                    result.Subject = message.Subject;
                    // With images ["logo"], "cid:logo" becomes "cid:mylogo"; a plain-text body is
                    // rewritten the same way.
                    html = images.Aggregate(html, (current, ri) => current.Replace("cid:" + ri.ToString(), "cid:my" + ri.ToString()));
                    result.Body = html;
                    result.IsBodyHtml = message.IsBodyHtml;
                    result.BodyEncoding = message.BodyEncoding;
                    result.SubjectEncoding = message.SubjectEncoding;
                    foreach (MailAttachment attachment in attachments)
                    {
                        System.IO.FileStream contentStream = new System.IO.FileStream(attachment.File, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        result.Attachments.Add(new System.Net.Mail.Attachment(contentStream, Path.GetFileName(attachment.FileName)));
                    }

                    // A port of zero or less falls back to SmtpClient's default port.
                    SmtpClient smtpClient = port <= 0 ? new SmtpClient(server) : new SmtpClient(server, port);
                    smtpClient.Credentials = new System.Net.NetworkCredential(username, password);
                    smtpClient.EnableSsl = ssl;
                    smtpClient.Timeout = SMTPClientTimeOut.TimeOut;
                    // Sending is synchronous; if it throws, fMessage stays null and the copy is
                    // never stored.
                    smtpClient.Send(message);
                    fMessage = result;
                    SetMailMessage(result);
                    await CreateDocument(serverConnector, result, copyAddress, postalCode, createDocument);
                }
                catch (Exception ex)
                {
                    this.LogError(ex, ResourceLookup.GetString(10812, ResourceLookup.Key2));
                    // The inner exception's message is preferred because it usually carries the
                    // server's detail.
                    bodyText = ex.InnerException?.Message ?? ex.Message;
                    if (!string.IsNullOrEmpty(bodyText))
                    {
                        // Cuts the error text at the resource marker when present, keeping only
                        // what precedes it.
                        int index = bodyText.IndexOf(ResourceLookup.GetString(10840, ResourceLookup.Key2), StringComparison.Ordinal);
                        if (index >= 0)
                        {
                            bodyText = bodyText.Substring(0, index);
                        }
                    }
                }
            }
            finally
            {
                try
                {
                    message?.Dispose();
                }
                catch (Exception ex)
                {
                    this.LogError(ex, ResourceLookup.GetString(10812, ResourceLookup.Key2));
                }
            }
            // Null when building or sending failed; still the copy if only CreateDocument threw,
            // since fMessage is set before it runs.
            return fMessage;
        }
    }
}
