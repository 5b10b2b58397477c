// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class SingletonHolder563
{
    public static readonly object Slot213 = null;
    public static readonly object Slot220 = null;
    public static readonly object Slot211 = null;

    public static dynamic Invoke(params object[] args) => null;
    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object Slot215 = null;
    public static readonly object Slot222 = null;
}
