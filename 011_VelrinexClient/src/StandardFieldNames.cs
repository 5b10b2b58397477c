namespace Velrinex.Client
{
    /// <summary>
    /// Columns every record has, as the window showing a workflow reads them: the record key (the
    /// GUID column the connector filters on everywhere), the name and the unique number.
    /// </summary>
    internal static class StandardFieldNames
    {
        public const string Guid = "GUID";
        public const string Name = nameof(Name);
        public const string UniqueNumber = nameof(UniqueNumber);
    }
}
