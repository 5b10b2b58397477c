// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text; the table argument is only passed along.
using System;
using System.Globalization;

public static class SingletonHolder635
{
    public static readonly Func<int, string> ResourceSet = GetString;

    public static readonly object SharedInstance1 = ResourceSet;

    public static string GetString(int id) => id.ToString(CultureInfo.InvariantCulture);

    public static string Invoke(int id, object table) => GetString(id);

    public static string anLZAN2gR(int id, object table) => GetString(id);
}
