// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class SingletonHolder714
{
    public static readonly object Instance11 = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object Instance14 = null;
    public static readonly object Instance18 = null;

    public static readonly object Instance15 = null;

    public static readonly object Instance17 = null;
    public static dynamic Invoke(params object[] args) => null;
}
