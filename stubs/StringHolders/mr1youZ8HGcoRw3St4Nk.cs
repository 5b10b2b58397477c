// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class mr1youZ8HGcoRw3St4Nk
{
    public static readonly object r5AZ8LuKslV = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
}
