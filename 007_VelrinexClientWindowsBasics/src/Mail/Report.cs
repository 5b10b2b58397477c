namespace Velrinex.Types
{
    /// <summary>
    /// A view the server opens for the client (IServerConnector.OpenDialog): the object, the
    /// modules shown, the kind of report and whether its controls are hidden.
    /// </summary>
    public class Report
    {
        public const string EMailSetMailInfo = nameof(EMailSetMailInfo);

        public string ObjectName { get; set; }
        public string[] Modules { get; set; }
        public string ReportType { get; set; }
        public int HideControls { get; set; }
    }
}
