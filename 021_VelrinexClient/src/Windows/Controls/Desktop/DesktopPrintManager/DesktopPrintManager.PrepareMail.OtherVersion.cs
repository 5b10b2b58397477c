using Velrinex.Client.Windows.Basics.Mail;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager;

public partial class DesktopPrintManager {

    /// <summary>
    /// Creates a new mail from the mail template and shows it.
    /// </summary>
    /// <param name="mailAdress">the receiver of the mail, empty if none</param>
    internal async Task PrepareMailAsync(string mailAdress)
    {
        // Each call replaces the previous mail.
        currentMail = new EMail();

        string attachmentPath = mailTemplate.GetAttachmentPath(null);
        if (mailTemplate.HasSubject)
        {
            currentMail.Subject = mailTemplate.Subject;
        }

        if (attachmentPath != string.Empty)
        {
            await currentMail.AddAttachment(objectReference, mailTemplate.AttachmentName, attachmentPath, "");
            if (mailAdress != string.Empty)
            {
                currentMail.To = mailAdress;
            }
            // AddAttachment can finish without adding anything, so the count is checked again; a
            // mail left with no attachment gets the object reference instead.
            if (currentMail.Attachments.Count <= 0)
            {
                currentMail.SetReference(objectReference, string.Empty);
            }
            await ShowMailAsync(currentMail);
        }
        else
        {
            // With no attachment path the reference is set, and the recipient when an
            // address was given.
            if (mailAdress != string.Empty)
            {
                currentMail.To = mailAdress;
            }
            currentMail.SetReference(objectReference, string.Empty);
            await ShowMailAsync(currentMail);
        }
    }
}
