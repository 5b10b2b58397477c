/*
 * Loads a saved .eml message into the mail control for read-only viewing: StartShow parses the
 * file, fills the address labels and lists, and builds the body. The body is converted from HTML
 * to RTF (GetRtfContent), written to a temp .rtf file and opened in an RTF box built by
 * InitializeRtfBox. Attachments become child controls of the attachment panel. Drag handlers on
 * the body box offer Copy only for file drops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Limilabs.Mail;
using Limilabs.Mail.Headers;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls;
public partial class VelrinexEMail
{
    private void InitializeRtfBox(IServerConnector VelrinexHelper)
    {
        // Builds the box only once; later calls do nothing while a box exists.
        if (bodyBox == null)
        {
            bodyBox = new RTFBox(Desktop, VelrinexHelper)
            {
                FontFamily = new System.Windows.Media.FontFamily("Arial")
            };

            bodyBox.KeyDown += OnKeyDownAsync;
            // Lets hyperlinks and embedded elements inside the shown document respond to the user.
            bodyBox.SetValue(RichTextBox.IsDocumentEnabledProperty, true);
            bodyBox.DragOver += OnDragOver;
            bodyBox.DragEnter += DragEnterRTF;

            GridRTF.Children.Add(bodyBox);
        }
    }

    private void OnDragOver(object sender, DragEventArgs e)
    {
        dragActive = false;
        var MailOB = e.Data as DataObject;
        // Other data leaves e.Effects as it arrived.
        if (MailOB != null && MailOB.ContainsFileDropList())
            e.Effects = DragDropEffects.Copy;
        // Marked handled so the box's own drag handling does not replace the effect set here.
        e.Handled = true;
    }

    private void ClearAttachments()
    {
        wpAttachments.Children.Clear();
    }

    public List<EMailAdress> GetMailAdressesFromMailAdresses(IList<MailBox> al)
    {
        var o = new List<EMailAdress>();
        // A null list gives an empty list, and null entries are skipped.
        if (al != null)
        {
            o.AddRange(al.Where(p => p != null).Select(p => new EMailAdress
            {
                Name = p.Name,
                Address = p.Address
            }));
        }

        return o;
    }

    public List<EMailAdress> GetMailAdressesFromMailAdresses(IList<MailAddress> al)
    {
        var o = new List<EMailAdress>();
        if (al != null)
        {
            // Entries that are not a MailBox get a null Address.
            o.AddRange(al.Where(p => p != null).Select(p => new EMailAdress
            {
                Name = p.Name,
                Address = (p as MailBox)?.Address
            }));
        }

        return o;
    }

    public void StartShow(VelrinexDesktop saw, string fileName, string mailFrom, string mailTo, string mailCc,
        string mailBcc)
    {
        try
        {
            // Reset in the outer finally, so a failed read or parse still clears the busy state.
            BusyIndicator.SetBusy(true);
            Dispose();
            Desktop = saw;
            IsEditable = false;
            ClearAttachments();
            Connector = saw.Connector;

            var builder = new MailBuilder();
            System.IO.StreamReader file = new(fileName);
            var eml = file.ReadToEnd();
            file.Close();
            file.Dispose();
            mailClient = builder?.CreateFromEml(eml);

            var body = mailClient.Html;
            // With no HTML part, the plain text body is used instead.
            if (body == string.Empty)
            {
                body = mailClient.Text;
                body = new Regex("").Replace(body, "");
                body = body.Replace("", "");
                body = body.Replace("", string.Empty);
            }

            LabelSendTo.Text = mailClient.GetHeaderValue("To");
            LabelSendTo.Visibility = Visibility.Visible;
            LabelSendFrom.Text = mailClient.GetHeaderValue("From");
            LabelSendCC.Text = mailClient.GetHeaderValue("Cc");
            LabelSendBCC.Text = mailClient.GetHeaderValue("Bcc");

            TextBoxSubject.Text = mailClient.Subject;

            // The lists are rebuilt from the parsed headers, while the labels above show the raw
            // header text.
            EmailAdressesTo = GetMailAdressesFromMailAdresses(mailClient.To);
            EmailAdressesFrom = GetMailAdressesFromMailAdresses(mailClient.From);
            EmailAdressesCC = GetMailAdressesFromMailAdresses(mailClient.Cc);
            EmailAdressesBCC = GetMailAdressesFromMailAdresses(mailClient.Bcc);

            // A message with no Date header is shown with the current time.
            MailDate = mailClient.Date != null ? mailClient.Date.Value : DateTime.Now;

            // With no body, only the headers are shown: no temp file, body box or attachments are
            // built.
            if (body == string.Empty) return;

            // A fresh GUID per call names both the temp attachment folder and the .rtf file.
            attachmentFolder = Guid.NewGuid().ToString();
            var content = GetRtfContent(mailClient, body);

            Directory.CreateDirectory(Path.GetTempPath());
            // GetTempPath ends in a separator, so the file is the temp folder plus "<guid>.rtf".
            displayName = string.Concat(Path.GetTempPath(), attachmentFolder, ".rtf");

            // false overwrites rather than appends, and the text is written in the system's
            // default encoding.
            using (var tw = new StreamWriter(displayName, false, Encoding.Default))
            {
                tw.Write(content);
            }

            // Dispose above released the body box, so it is built again before the file is opened.
            InitializeRtfBox(Connector);
            bodyBox.Open(displayName);
            // Set after Open so the loaded document cannot be edited.
            bodyBox.IsReadOnly = true;

            if (mailClient.Attachments.Count == 0) LabelAttachments.Text = string.Empty;

            // Select is lazy, so each CreateAttachment call runs as MoveNext reaches that
            // attachment.
            var mimeDatas = mailClient.Attachments.Select(CreateAttachment).GetEnumerator();
            try
            {
                while (mimeDatas.MoveNext())
                {
                    var mime = mimeDatas.Current;
                    wpAttachments.Children.Add(mime);
                    // Set per attachment; with none, the text was cleared above.
                    LabelAttachments.Text = "Attachments";
                }
            }
            finally
            {
                mimeDatas?.Dispose();
            }
        }
        finally
        {
            BusyIndicator.SetBusy(false);
        }
    }

    public string GetRTF()
    {
        // Needs a body box, so it only works after InitializeRtfBox has run.
        return bodyBox.GetRTF();
    }

    /// <summary>
    /// Whether the subject and the body can be edited; a message that is only shown (StartShow)
    /// is not. The body takes the value only once it has been built (InitializeRtfBox).
    /// </summary>
    public bool IsEditable
    {
        // Read from the subject box only, even when the body box differs.
        get { return !TextBoxSubject.IsReadOnly; }
        set
        {
            TextBoxSubject.IsReadOnly = !value;
            if (bodyBox != null)
                bodyBox.IsReadOnly = !value;
        }
    }

    private void DragEnterRTF(object sender, DragEventArgs e)
    {
        // Only file-drop data is offered Copy, as in OnDragOver.
        var data = e.Data as DataObject;
        // dragActive is true only for file-drop data.
        dragActive = data != null && data.ContainsFileDropList();
        if (dragActive)
            e.Effects = DragDropEffects.Copy;
        e.Handled = true;
    }

    /// <summary>
    /// The shown message's body as an RTF document: the inline images are saved to the temp
    /// attachment folder (SaveInlineImages), the links and images written out (RenderBody), and
    /// the result converted by the suite's document server.
    /// </summary>
    private string GetRtfContent(IMail mail, string body)
    {
        using (var server = new DevExpress.XtraRichEdit.RichEditDocumentServer())
        {
            // Setting HtmlText loads the HTML; reading RtfText returns that document as RTF before
            // the server is disposed.
            server.HtmlText = RenderBody(SaveInlineImages(mail, body));
            return server.RtfText;
        }
    }
}
