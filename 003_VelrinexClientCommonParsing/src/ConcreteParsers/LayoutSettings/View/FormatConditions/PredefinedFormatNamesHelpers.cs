/*
 * Reports whether a predefined format name's integer value lies in the inclusive range 58 to 69.
 * For example, 58 and 69 give true, while 57 and 70 give false.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions
{
    public static class PredefinedFormatNamesHelpers
    {
        #region Public Methods and Operators

        public static bool IsModifierOnly(this PredefinedFormatNames predefinedFormatName)
        {
            return (int)predefinedFormatName >= 58 && (int)predefinedFormatName <= 69;
        }

        #endregion
    }
}
