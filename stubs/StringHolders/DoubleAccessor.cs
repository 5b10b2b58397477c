// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class DoubleAccessor
{
    public static readonly object YyILj9tp0R = null;
    public static readonly object PelFz0G3U5 = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
}
