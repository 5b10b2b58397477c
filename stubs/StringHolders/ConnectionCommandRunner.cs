// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).

public static class ConnectionCommandRunner
{
    public static readonly object Password = null;
    public static readonly object Port = null;
    public static readonly object ServerName = null;
    public static readonly object UserName = null;

    public static dynamic Invoke(params object[] args) => null;
}
