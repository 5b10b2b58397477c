// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class CollectionAccessor
{
    public static readonly object y8RZMBP7S7F = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
}
