/*
 * Two GUID-formatted property group identifiers, kept as constants so callers can reference them
 * by name.
 */
namespace Velrinex.Types
{
    public static class cDefaultPropertyGroups
    {
        public const string FinancielProperties = "347c03d4-bfad-427d-a260-797db31850ec";  // FinancielProperties
        public const string BuiltInProperties = "368903d4-bfad-427d-a260-76b1ca9f769f"; // BuiltInProperties
    }
}
