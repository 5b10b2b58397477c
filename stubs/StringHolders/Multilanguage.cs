// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text.
using System.Globalization;

public static class Multilanguage
{
    public static string DoLocalize(int id) => id.ToString(CultureInfo.InvariantCulture);
}
