// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class c1MAl2hyPRC7n0FIwhge
{
    public static readonly object ld7hyAlF6Xh = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
}
