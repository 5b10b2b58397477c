// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text.
using System;
using System.Globalization;

public static class ResourceLookup
{
    public static readonly Func<int, string> Key2 = id => id.ToString(CultureInfo.InvariantCulture);

    public static string yFdJ8mObn(int id, Func<int, string> key) => key(id);

    public static readonly string string8868 = Key2(8868);

    public static readonly string string11572 = Key2(11572);

    public static readonly string string11618 = Key2(11618);

    public static readonly string string11694 = Key2(11694);

    public static string GetString(int id) => Key2(id);

    public static string GetString(int id, Func<int, string> key) => key(id);

    public static readonly object Slot05 = null;
    public static dynamic Invoke(params object[] args) => null;
    public static readonly object Tertiary = null;
    public static dynamic anLZAN2gR(params object[] args) => null;
}
