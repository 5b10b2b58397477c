// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class SharedInstanceHolder30
{
    public static readonly object ActionsTag = null;
    public static readonly object AppLinkTag = null;
    public static readonly object Instance01 = null;
    public static readonly object Instance02 = null;
    public static readonly object Instance04 = null;

    public static dynamic Invoke(params object[] args) => null;
}
