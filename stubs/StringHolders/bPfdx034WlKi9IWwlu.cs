// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text.
using System.Globalization;

namespace YfmTIIJ8iMV7xSu5yL
{
    public static class bPfdx034WlKi9IWwlu
    {
        public static string aAxZRgIZqO(int id) => id.ToString(CultureInfo.InvariantCulture);
    }
}
