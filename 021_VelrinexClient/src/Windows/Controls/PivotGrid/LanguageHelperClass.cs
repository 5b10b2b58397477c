namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    /// <summary>
    /// Texts of the pivot grid, handed to Program.Localized.
    /// </summary>
    public static class LanguageHelperClass
    {
        /// <summary>
        /// The texts of the column totals button (PivotGrid's field menu).
        /// </summary>
        public static class PermissionForReportColumn
        {
            public const string SecurityConfidential = "Confidential";

            public const string SecurityPublic = "Public";
        }
    }
}
