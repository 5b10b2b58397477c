// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class EntityMapper
{
    public static readonly object Slot02 = null;
    public static readonly object Handler = null;

    public static dynamic Invoke(params object[] args) => null;
}
