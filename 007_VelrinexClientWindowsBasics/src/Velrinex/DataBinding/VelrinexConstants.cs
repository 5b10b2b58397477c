namespace Velrinex.DataBinding
{
    /// <summary>
    /// Fixed texts of the report data.
    /// </summary>
    public static class VelrinexConstants
    {
        /// <summary>
        /// The column with a record's name.
        /// </summary>
        public const string Name = "Name";

        /// <summary>
        /// The column with a record's own guid.
        /// </summary>
        public const string MSTRowGuid = "MSTRowGuid";

        /// <summary>
        /// The column with the guid of the record's parent, in a table that refers to itself.
        /// </summary>
        public const string ParentMSTRowGuid = "ParentMSTRowGuid";

        /// <summary>
        /// The column with the guid of the record's icon.
        /// </summary>
        public const string IconBaseGuid = "IconBaseGuid";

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
