// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class ContextReader
{
    public static readonly object VJGZ4j8tInA = null;
    public static readonly object hnBZ4KBKHFk = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
}
