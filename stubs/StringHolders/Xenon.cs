// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null.
public static class Xenon
{
    public static readonly object Cached = null;

    public static readonly object Primary = null;

    public static readonly object Quaternary = null;

    public static readonly object Secondary = null;

    public static readonly object Tertiary = null;

    public static dynamic Invoke(params object[] args) => null;
}
