namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// One record a mail job works on: its database object and GUID.
    /// </summary>
    public class WorkAB
    {
        public string objectName;
        public string guidValue;
    }
}
