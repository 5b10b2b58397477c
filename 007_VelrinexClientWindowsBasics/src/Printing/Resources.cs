namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// Fixed names of the report printing: the data name the designs bind their table under and
    /// the image the system's reports print.
    /// </summary>
    public static class Resources
    {
        public const string ReportDataName = "ReportData";
        public const string SetupIcon = "SetupIcon";
    }
}
