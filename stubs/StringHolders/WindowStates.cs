// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class WindowStates
{
    public static readonly object Standard = null;
    public static readonly object Primary = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
}
