namespace Velrinex.DataBinding
{
    /// <summary>
    /// Fixed texts of the report data.
    /// </summary>
    public static class VelrinexConstants
    {
        public static class Print
        {
            /// <summary>
            /// Between the parts of a column's caption (table, linked table, column), as in the
            /// dotted paths of the report's fields.
            /// </summary>
            public const string ColumnSeperator = ".";
        }
    }
}
