using System.Collections.Generic;

namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// A mail job the server sends on its own (MailPerformJob, the mail API): the account, the
    /// recipients, the texts and the files.
    /// </summary>
    public class EMailJson
    {
        public string Account { get; set; }
        public List<VelrinexMailReceipent> Mails { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string ObjectName { get; set; }
        public string ObjectGUID { get; set; }
        public List<string> Attachments { get; set; }
        public int Silent { get; set; }
        public bool SaveEMail { get; set; }
        public int Async { get; set; }
        public List<EMailView> AlternateViews { get; set; }
        public bool AttachActive { get; set; }
        public string ReportIDGUID { get; set; }
    }
}
