// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class StateHolder672
{
    public static readonly object URoOKhhQaGQ = null;
    public static readonly object jAbOKY6ULnh = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object BbIODajSbHq = null;
    public static readonly object P0LOSaF2Zh6 = null;
    public static readonly object iv0OD3jYor5 = null;
}
