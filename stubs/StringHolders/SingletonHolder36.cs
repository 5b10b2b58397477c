// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task); a lookup by number gives
// back the number as text.

public static class SingletonHolder36
{
    public static readonly object Instance01 = null;
    public static readonly object Instance02 = null;
    public static readonly object Instance03 = null;
    public static readonly object Instance04 = null;
    public static readonly object Instance06 = null;
    public static readonly object Instance07 = null;
    public static readonly object Instance09 = null;
    public static readonly object dNchn5OgPUT = null;
    public static dynamic Invoke(params object[] args) => null;
    public static dynamic anLZAN2gR(params object[] args) => null;
}
