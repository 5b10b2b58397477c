// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).

public static class FieldNamesBuilder
{
    public static readonly object Method = null;

    public static dynamic Invoke(params object[] args) => null;
    // The hidden call takes its fourth argument by reference (the column definitions); it is left as it is.
    public static dynamic Invoke<T>(object arg1, object arg2, object arg3, ref T arg4, object arg5) => null;
    public static readonly object Builder = null;
}
