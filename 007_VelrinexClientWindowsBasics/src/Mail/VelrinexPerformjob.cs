namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// A mail job the server performs (IServerConnector.MailPerformJob): the token object and
    /// condition that pick the user, and either the recipients or the record field that holds the
    /// address.
    /// </summary>
    public class VelrinexPerformjob
    {
        public string ObjectName { get; set; }
        public string WhereCondition { get; set; }
        public PerformJobMailreceipent MailReceipent { get; set; }
        public string MailFieldName { get; set; }
        public string MailTable { get; set; }
        public string MailGuid { get; set; }
    }
}
