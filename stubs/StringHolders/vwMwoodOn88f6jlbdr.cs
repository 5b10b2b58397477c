// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task); a lookup by number gives
// back the number as text.

public static class vwMwoodOn88f6jlbdr
{
    public static readonly object Instance08 = null;
    public static readonly object Instance09 = null;
    public static readonly object Instance10 = null;
    public static readonly object Instance11 = null;
    public static readonly object Instance12 = null;
    public static readonly object Instance13 = null;
    public static readonly object Instance14 = null;
    public static readonly object Instance15 = null;
    public static readonly object Instance16 = null;
    public static readonly object Instance17 = null;
    public static readonly object Instance18 = null;
    public static dynamic anLZAN2gR(params object[] args) => null;
}
