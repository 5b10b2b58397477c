// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class StateHolder17
{
    public static readonly object Holder17Slot02 = null;
    public static readonly object Holder17Slot01 = null;

    public static dynamic Invoke(params object[] args) => null;
    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object Holder17Slot04 = null;
}
