namespace Velrinex.Client.Common.Utils
{
    /// <summary>
    /// Sort direction suffixes of the report tables' sort descriptions (column name followed by a
    /// two-character suffix) and dynamic access to rows.
    /// </summary>
    public static class Utils
    {
        public const string ASC = " \u2191";

        public const string DESC = " \u2193";

        /// <summary>
        /// Returns the object as dynamic, so that its members and indexer are bound at run time.
        /// </summary>
        public static dynamic AsDynamic(object value) => value;

        /// <summary>
        /// Stand-in for the rights check of the current user (e.g. "PERMISSION_DELETE_DASHBOARDS"): the
        /// product's rights service stands nowhere in this build, so this ALWAYS REFUSES (no permission).
        /// </summary>
        public static bool HasPermission(string permission) => false;
    }
}
