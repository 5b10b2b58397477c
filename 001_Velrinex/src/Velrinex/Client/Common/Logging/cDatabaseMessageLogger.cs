namespace Velrinex.Client.Common.Logging
{
    /// <summary>
    /// Columns of the record log tables (":RecordLog" + object name) that the server connector
    /// writes.
    /// </summary>
    public static class cDatabaseMessageLogger
    {
        public const string cRecordGuid = "RecordGuid";
        public const string cFellowGuid = "FellowGuid";
        public const string cDatetime = "Datetime";
    }
}
