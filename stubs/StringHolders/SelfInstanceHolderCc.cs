// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class SelfInstanceHolderCc
{
    public static readonly object SGjZJjSPiL3 = null;
    public static readonly object WmHZ4NOLy2w = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
}
