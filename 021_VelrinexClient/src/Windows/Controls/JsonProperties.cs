namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The names of the properties of the list's JSON definition (VelrinexGrid.Json) that
    /// SetGridProperties reads: the total summary's look, the list type and its columns.
    /// </summary>
    internal static class JsonProperties
    {
        public const string TotalSummaryFontFamily = nameof(TotalSummaryFontFamily);
        public const string TotalSummaryFontSize = nameof(TotalSummaryFontSize);
        public const string TotalSummaryBold = nameof(TotalSummaryBold);
        public const string TotalSummaryItalic = nameof(TotalSummaryItalic);
        public const string FooterTotalSummaryBackGroundColor = nameof(FooterTotalSummaryBackGroundColor);
        public const string TotalSummaryBackGroundColor = nameof(TotalSummaryBackGroundColor);
        public const string TotalColor = nameof(TotalColor);
        public const string Type = nameof(Type);
        public const string Columns = nameof(Columns);
        public const string ID = nameof(ID);
    }
}
