// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task); a lookup by number gives
// back the number as text.

public static class Holder049
{
    public static readonly object Slot01 = null;
    public static readonly object Slot04 = null;
    public static readonly object Slot10 = null;
    public static dynamic Invoke(params object[] args) => null;
    public static dynamic anLZAN2gR(params object[] args) => null;
}
