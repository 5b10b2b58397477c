namespace Velrinex.Client.Common.Grid.Utilities
{
    /// <summary>
    /// Texts that the grid shows in place of values.
    /// </summary>
    public static class Texts
    {
        /// <summary>
        /// Shown for a true check-box value.
        /// </summary>
        public const string SymbolValueChecked = "\u2713";

        /// <summary>
        /// Shown for a false check-box value.
        /// </summary>
        public const string SymbolValueUnchecked = "\u2717";
    }
}
