/*
 * Builds an Outlook mail item through late-bound COM automation and fills in its recipients,
 * subject and body format. With display on, the window opens first and the caller's body goes in
 * front of whatever body Outlook then holds. With display off, the body is joined to a signature
 * from ReadSignatureHTML or ReadSignaturePlain, and the mail is sent without being shown.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Utils.Extensions;
using System.Windows;

namespace Velrinex.Client.Windows.Basics.Mail;

public partial class EMail
{
    public static void SendMailOutlook(string subject, string body, string to, string cc, string bcc, List<string> files, bool html = false, bool display = true)
    {
        try
        {
            dynamic outlookApp = Activator.CreateInstance(Type.GetTypeFromProgID("Outlook.Application"));
            // Item type 0 is an Outlook mail item.
            dynamic mailItem = outlookApp.CreateItem(0);

            mailItem.To = to;
            mailItem.Subject = subject;
            // Outlook format 2 is HTML and 1 is plain text.
            if(html) mailItem.BodyFormat = 2;
            else mailItem.BodyFormat = 1;

            if (!cc.IsEmpty())
                mailItem.CC = cc;

            if (!bcc.IsEmpty())
                mailItem.BCC = bcc;

            mailItem.Save();

            if (display)
            {
                // False opens the window without blocking; the body is prepended after this call.
                mailItem.Display(false);
                if(!body.IsEmpty())
                {
                    if(html)
                        mailItem.HTMLBody = body + mailItem.HTMLBody;
                    else
                        mailItem.Body = body + mailItem.Body;
                }
            }

            AddAttachments(files, mailItem);

            if (!display)
            {
                if (html)
                {
                    var signature = ReadSignatureHTML(mailItem);
                    mailItem.HTMLBody = !body.IsEmpty() ? body + signature : signature;
                }
                else
                {
                    var signature = ReadSignaturePlain(mailItem);
                    mailItem.Body = !body.IsEmpty() ? body + signature : signature;
                }

                mailItem.Send();
            }
        }
        catch(System.Exception ex) when (ex is System.NullReferenceException || ex is System.ArgumentNullException)
        {
            // A missing Outlook registration makes the ProgID lookup return null, and creating the
            // instance from it throws ArgumentNullException.
            Tools.NoMailInstalled();
        }
    }
}
