namespace Velrinex.Database
{
    /// <summary>
    /// Helpers for the text a user types to filter with.
    /// </summary>
    public static class cFilterStatics
    {
        /// <summary>
        /// The filter text as it is compared: without leading and trailing blanks; no text gives an
        /// empty string.
        /// </summary>
        public static string GetNormalszedFilterString(string filterText)
        {
            return filterText?.Trim() ?? string.Empty;
        }
    }
}
