// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class StateHolder12
{
    public static readonly object Holder12Slot01 = null;
    public static readonly object Holder12Slot02 = null;
    public static readonly object Holder12Slot03 = null;
    public static readonly object Holder12Slot04 = null;
    public static readonly object Holder12Slot05 = null;
    public static readonly object Holder12Slot06 = null;
    public static readonly object Holder12Slot07 = null;
    public static readonly object Holder12Slot08 = null;
    public static readonly object Holder12Slot09 = null;
    public static readonly object Holder12Slot10 = null;
    public static readonly object Holder12Slot11 = null;
    public static readonly object Holder12Slot12 = null;
    public static readonly object Holder12Slot13 = null;

    public static dynamic Invoke(params object[] args) => null;
}
