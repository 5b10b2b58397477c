// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text.
using System.Globalization;

public static class StringResources
{
    public static readonly object Slot1 = null;

    public static class Table
    {
        public static string Get(int id) => id.ToString(CultureInfo.InvariantCulture);
    }

    public static string Get(int id) => id.ToString(CultureInfo.InvariantCulture);

    public static string GetString(int id) => id.ToString(CultureInfo.InvariantCulture);

    public static string GetString(int id, object slot) => id.ToString(CultureInfo.InvariantCulture);

    public static string Invoke(int id, object slot) => id.ToString(CultureInfo.InvariantCulture);
}
