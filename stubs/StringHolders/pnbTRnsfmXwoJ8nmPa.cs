// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text.
using System.Globalization;

namespace PWAh8tWVbEsjk04leO
{
    public static class pnbTRnsfmXwoJ8nmPa
    {
        public static string OhHKqZTm7V(int id) => id.ToString(CultureInfo.InvariantCulture);
    }
}
