// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing.
public static class SingletonHolder26
{
    public static readonly object Instance01 = null;

    public static void Initialize(params object[] args)
    {
    }
}
