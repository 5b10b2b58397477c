// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class LogWriter
{
    public static readonly object WXeqWy0Gwl = null;

    public static dynamic Debug(params object[] args) => null;
    public static dynamic anLZAN2gR(params object[] args) => null;
    public static dynamic Warn(params object[] args) => null;
    public static dynamic Write(params object[] args) => null;
}
