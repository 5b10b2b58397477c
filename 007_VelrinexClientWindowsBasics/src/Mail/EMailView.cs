namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// Another form of a mail's body, such as plain text beside the HTML.
    /// </summary>
    public class EMailView
    {
        public string MimeType { get; set; }
        public string Content { get; set; }
    }
}
