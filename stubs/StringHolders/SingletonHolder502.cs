// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task); a lookup by number gives
// back the number as text.

public static class SingletonHolder502
{
    public static dynamic Apply(params object[] args) => null;
}
