/*
 * Holds one named colour code as a string constant for callers.
 */
namespace Velrinex.Types
{
    public static class LuaExtensionColors
    {
        public const string Cayenne = "4";
    }
}
