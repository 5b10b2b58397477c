// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task); a lookup by number gives
// back the number as text.
using System.Globalization;

public static class SingletonHolder635
{
    public static readonly object SharedInstance1 = null;
    public static string GetString(int id, params object[] args) => id.ToString(CultureInfo.InvariantCulture);
    public static string Invoke(int id, params object[] args) => id.ToString(CultureInfo.InvariantCulture);
    public static string anLZAN2gR(int id, params object[] args) => id.ToString(CultureInfo.InvariantCulture);
}
