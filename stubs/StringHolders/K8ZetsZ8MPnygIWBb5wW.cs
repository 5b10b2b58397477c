// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class K8ZetsZ8MPnygIWBb5wW
{
    public static readonly object EQtZ8kqNvBv = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
}
