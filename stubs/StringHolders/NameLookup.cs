// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text; the table arguments are only passed along.
using System;
using System.Globalization;

public static class NameLookup
{
    // Passed along as a table argument by most callers; a few call it with the number alone.
    public static readonly Func<int, string> ResourceSet = Get;

    public static readonly object SharedInstance = ResourceSet;

    public static readonly object SharedInstance1 = ResourceSet;

    public static readonly object wD5q1Od01 = ResourceSet;

    public static readonly object Default = ResourceSet;

    public static string Get(int id) => id.ToString(CultureInfo.InvariantCulture);

    public static string Get(int id, object table) => Get(id);

    public static string GetString(int id) => Get(id);

    public static string GetString(int id, object table) => Get(id);

    public static string Invoke(int id, object table) => Get(id);

    public static string anLZAN2gR(int id, object table) => Get(id);
}
