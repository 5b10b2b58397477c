// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class StateHolder092
{
    public static readonly object Entry09_10 = null;

    public static dynamic Invoke(params object[] args) => null;
}
