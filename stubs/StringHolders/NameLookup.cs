// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text.
using System.Globalization;

public static class NameLookup
{
    public static readonly object ResourceSet = new object();
    public static readonly object SharedInstance1 = new object();

    public static string Get(int id, object table = null) => id.ToString(CultureInfo.InvariantCulture);
    public static string GetString(int id, object table = null) => id.ToString(CultureInfo.InvariantCulture);
    public static string Invoke(int id, object table = null) => id.ToString(CultureInfo.InvariantCulture);
    public static string anLZAN2gR(int id, object table = null) => id.ToString(CultureInfo.InvariantCulture);
}
