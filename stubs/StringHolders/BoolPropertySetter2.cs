// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class BoolPropertySetter2
{
    public static readonly object cocZ8NiwvXW = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object Slot01 = null;
    public static dynamic Invoke(params object[] args) => null;
}
