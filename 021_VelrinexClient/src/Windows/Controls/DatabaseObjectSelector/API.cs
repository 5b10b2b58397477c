namespace Velrinex
{
    /// <summary>
    /// Constants of the field paths that the report and selection trees build.
    /// </summary>
    public static class API
    {
        /// <summary>
        /// Separates the steps of a field path, e.g. "Orders.Customer.Name".
        /// </summary>
        public const string NODE_SEPARATOR = ".";
    }
}
