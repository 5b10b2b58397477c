// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class RowCountReader
{
    public static readonly object Instance = null;
    public static readonly object UwvHpblD81 = null;
    public static readonly object Length = null;

    public static dynamic Invoke(params object[] args) => null;
    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object CountToken = null;
    public static readonly object Default = null;
    public static readonly object Getter = null;
    public static readonly object cGQZvCEmOI = null;
}
