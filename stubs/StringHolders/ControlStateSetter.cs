// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).

public static class ControlStateSetter
{
    public static readonly object Slot6 = null;
    public static readonly object Slot7 = null;
    public static readonly object Slot8 = null;

    public static dynamic Invoke(params object[] args) => null;
}
