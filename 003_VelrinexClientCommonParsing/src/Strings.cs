namespace Velrinex.Client.Common.Parsing
{
    /// <summary>
    /// Texts of the parsers' log lines.
    /// </summary>
    internal static class Strings
    {
        internal const string GenericPropertyWrapperBase_ParseObjValuesByWrapper_ERROR = "GenericPropertyWrapper";

        /// <summary>
        /// Takes two format arguments, {0} and {1}; string.Format throws if fewer are passed.
        /// </summary>
        internal const string GenericPropertyWrapperBase_ParseObjValuesByWrapper_UNKNOWN_TYPE = "The value '{0}' ({1}) has an unknown type and is not converted.";

        internal const string GenericPropertyWrapperBase_ParseObjValuesByWrapper_NumericStart_NumericEnd = "The value '{0}' ({1}) has no convertible type (range marker or unknown kind).";
    }
}
