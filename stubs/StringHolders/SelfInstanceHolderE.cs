// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class SelfInstanceHolderE
{
    public static readonly object MKly7Ka43k = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object PrimaryAccessor = null;
    public static readonly object ValueAccessor = null;
    public static readonly object valueProperty = null;
    public static dynamic Invoke(params object[] args) => null;
}
