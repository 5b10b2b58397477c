// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class Maple
{
    public static readonly object Cached = null;
    public static readonly object Shared = null;
    public static readonly object Current = null;
    public static readonly object Pending = null;

    public static dynamic Invoke(params object[] args) => null;
}
