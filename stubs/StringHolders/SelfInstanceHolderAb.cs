// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task); a lookup by number gives
// back the number as text.

public static class SelfInstanceHolderAb
{
    public static readonly object ExceptionMessageTag = null;
    public static readonly object nameProperty = null;
    public static readonly object variableNameProperty = null;
    public static dynamic Invoke(params object[] args) => null;
    public static dynamic anLZAN2gR(params object[] args) => null;
}
