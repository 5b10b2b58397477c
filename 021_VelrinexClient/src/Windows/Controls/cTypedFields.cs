namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Field names of an e-mail account record (IMAP and SMTP connection settings), which the
    /// detail view's account test reads from the open record.
    /// </summary>
    public static class cTypedFields
    {
        public const string ImapServer = "ImapServer";
        public const string ImapPort = "ImapPort";
        public const string ImapUseSsl = "ImapUseSsl";
        public const string ImapUserName = "ImapUserName";
        public const string ImapPassword = "ImapPassword";
        public const string SmtpServer = "SmtpServer";
        public const string SmtpPort = "SmtpPort";
        public const string SmtpUseSsl = "SmtpUseSsl";
        public const string SmtpUsername = "SmtpUsername";
        public const string SmtpPassword = "SmtpPassword";
    }
}
