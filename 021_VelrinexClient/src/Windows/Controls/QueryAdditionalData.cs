namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The keys under which the list sends its layout along with the query of a user grid setting
    /// (the connector table's Attributes); "Summaries" is also the key the list reads its summaries
    /// back from.
    /// </summary>
    internal static class QueryAdditionalData
    {
        public const string GridColumns = nameof(GridColumns);
        public const string MeasureProperties = nameof(MeasureProperties);
        public const string FormularProperties = nameof(FormularProperties);
        public const string Summaries = nameof(Summaries);
        public const string AllPivotFormulars = nameof(AllPivotFormulars);
        public const string DefaultStartupOrder = nameof(DefaultStartupOrder);
        public const string DefaultDesign = nameof(DefaultDesign);
        public const string DefaultDesignName = nameof(DefaultDesignName);
        public const string Variables = nameof(Variables);
        public const string DictVariables = nameof(DictVariables);
    }
}
