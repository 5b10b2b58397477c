// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text.
using System.Globalization;

namespace StringTable
{
    public static class AKey
    {
        public static string GetKey(int id) => id.ToString(CultureInfo.InvariantCulture);
    }
}
