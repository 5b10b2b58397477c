namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// Engine arguments of special prints.
    /// </summary>
    public static class cPrintingUtils
    {
        /// <summary>
        /// The data-provider arguments of a sample print: none beyond the design itself.
        /// </summary>
        public static string getArgumentsForSamplePrint(eSampleStatus status, printMode mode, bool preview)
        {
            return string.Empty;
        }
    }
}
