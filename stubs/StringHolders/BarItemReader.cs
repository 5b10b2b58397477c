// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class BarItemReader
{
    public static readonly object RKCZ4pd06Cr = null;
    public static readonly object TViZ4CphbeR = null;
    public static readonly object s4FZ49uvynN = null;
    public static readonly object uYMZ4JIDmcl = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object Getter = null;
    public static dynamic Invoke(params object[] args) => null;
}
