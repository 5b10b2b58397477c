// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).

public static class InstanceHolder69
{
    public static readonly object Slot03 = null;
    public static readonly object Slot16 = null;

    public static dynamic Invoke(params object[] args) => null;
}
