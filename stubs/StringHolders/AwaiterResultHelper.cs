// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task); a lookup by number gives
// back the number as text.

public static class AwaiterResultHelper
{
    public static readonly object AwaiterResultToken = null;
    public static dynamic Invoke<T>(ref T target, params object[] args) => null;
}
