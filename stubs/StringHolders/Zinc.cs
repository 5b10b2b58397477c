// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null.
public static class Zinc
{
    public static readonly object Primary = null;

    public static readonly object Secondary = null;

    public static dynamic GetBrush(params object[] args) => null;
}
