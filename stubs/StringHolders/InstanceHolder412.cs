// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class InstanceHolder412
{
    public static readonly object Instance17 = null;
    public static readonly object Instance10 = null;
    public static readonly object Instance03 = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
    public static dynamic Invoke(params object[] args) => null;
}
