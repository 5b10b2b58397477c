namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// A mail as the server's mail transport takes it (DemXmlTransport.Create).
    /// </summary>
    public class EMailXmlJson
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public string MailFrom { get; set; }
        public string MailTo { get; set; }
        public string MailToNamedRecipient { get; set; }
        public string AlternateView { get; set; }
        public string Error { get; set; }
    }
}
