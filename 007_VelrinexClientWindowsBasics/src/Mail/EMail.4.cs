using System;
using System.Collections.Generic;
using System.Net.Mail;
using DevExpress.Xpf.Core;
using System.Windows;

namespace Velrinex.Client.Windows.Basics.Mail;

public partial class EMail
{
    /// <summary>
    /// Creates a mail in Outlook through late-bound COM. With display, the mail opens for editing;
    /// otherwise the signature is appended and it is sent directly.
    /// </summary>
    public static void SendMailOutlook(string subject, string body, string to, string cc, string bcc, List<string> files, bool html = false, bool display = true)
    {
        try
        {
            // With no Outlook ProgID registered, the type lookup yields null and CreateInstance
            // throws ArgumentNullException, which the catch below maps to the no-mail-client
            // notice.
            dynamic outlookApp = Activator.CreateInstance(Type.GetTypeFromProgID("Outlook.Application"));
            dynamic mailItem = outlookApp.CreateItem(0);

            mailItem.To = to;
            mailItem.Subject = subject;
            if(html) mailItem.BodyFormat = 2;
            else mailItem.BodyFormat = 1;

            if (!cc.IsNullOrEmpty())
                mailItem.CC = cc;

            if (!bcc.IsNullOrEmpty())
                mailItem.BCC = bcc;

            mailItem.Save();

            if (display)
            {
                mailItem.Display(false);
                // The body is prepended only after Display, so the signature Outlook inserts while
                // showing the window stays below it.
                if(!body.IsNullOrEmpty())
                {
                    if(html)
                        mailItem.HTMLBody = body + mailItem.HTMLBody;
                    else
                        mailItem.Body = body + mailItem.Body;
                }
            }

            SendAttachemntsOutlook(files, mailItem);

            // An undisplayed mail never gets Outlook's signature, so it is fetched and appended by
            // hand before sending.
            if (!display)
            {
                if (html)
                {
                    var signature = GetSignatureHtml(mailItem);
                    mailItem.HTMLBody = !body.IsNullOrEmpty() ? body + signature : signature;
                }
                else
                {
                    var signature = GetSignatureText(mailItem);
                    mailItem.Body = !body.IsNullOrEmpty() ? body + signature : signature;
                }

                mailItem.Send();
            }
        }
        catch(System.Exception ex) when (ex is System.NullReferenceException || ex is System.ArgumentNullException)
        {
            Tools.NoMailInstalled();
        }
    }
}
