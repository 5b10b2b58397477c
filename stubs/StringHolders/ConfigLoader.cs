// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class ConfigLoader
{
    public static readonly object Slot11 = null;
    public static readonly object Slot12 = null;

    public static dynamic Invoke(params object[] args) => null;
}
