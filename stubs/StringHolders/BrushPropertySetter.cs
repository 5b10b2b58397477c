// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null.
public static class BrushPropertySetter
{
    public static readonly object Setter1 = null;

    public static readonly object Setter2 = null;

    public static readonly object Setter3 = null;

    public static readonly object Setter4 = null;

    public static dynamic Invoke(params object[] args) => null;
}
