// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).

public static class FieldNamesBuilder
{
    public static readonly object Method = null;

    public static dynamic Invoke(params object[] args) => null;
    public static readonly object Builder = null;
}
