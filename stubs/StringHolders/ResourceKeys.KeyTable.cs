// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text.
using System.Globalization;

namespace ResourceKeys
{
    public static class KeyTable
    {
        public static string Get(int id) => id.ToString(CultureInfo.InvariantCulture);

        public static string GetKey(int id) => Get(id);

        public static string GetString(int id) => Get(id);

        public static string Lookup(int id) => Get(id);
    }
}
