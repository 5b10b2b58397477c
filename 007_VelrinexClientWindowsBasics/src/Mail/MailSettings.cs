namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// How sent mails are kept (MainClass.Settings): only replies to a thread ("[number]" in the
    /// subject) are filed as documents when EMailCreateDocumentWithThreadOnly is set; the link
    /// field of the filed document; the table of known mail addresses.
    /// </summary>
    public class MailSettings
    {
        public bool EMailCreateDocumentWithThreadOnly { get; set; }
        public string EMailSentLinkname { get; set; }
        public string EMailTableName { get; set; }
    }
}
