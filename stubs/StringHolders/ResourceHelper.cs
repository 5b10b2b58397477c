// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text.
using System.Globalization;

public static class ResourceHelper
{
    public static string ReadResourceString(int id) => id.ToString(CultureInfo.InvariantCulture);

    public static object GetResource(string name) => null;
}
