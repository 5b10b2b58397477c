// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class SharedInstanceHolder58
{
    public static readonly object Instance = null;

    public static dynamic Invoke(params object[] args) => null;

    // Called with four strings by reference; they are left as the caller set them.
    public static dynamic Invoke(object first, object second, ref string third, ref string fourth, ref string fifth, ref string sixth, object slot) => null;
}
