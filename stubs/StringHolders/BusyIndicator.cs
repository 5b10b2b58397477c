// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class BusyIndicator
{
    public static readonly object IsNZH7QYX81 = null;

    public static dynamic IsBusy { get; set; }

    public static dynamic Set(params object[] args) => null;
    public static dynamic SetBusy(params object[] args) => null;
    public static dynamic anLZAN2gR(params object[] args) => null;
}
