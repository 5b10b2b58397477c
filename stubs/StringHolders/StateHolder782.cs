// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null.
public static class StateHolder782
{
    public static readonly object Instance = null;

    public static dynamic Invoke(params object[] args) => null;
}
