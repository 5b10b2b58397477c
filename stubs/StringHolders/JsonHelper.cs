// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class JsonHelper
{
    public static T aaaZJSui74Rvfys8L6d<T>(params object[] args) => default;
    public static T Get<T>(params object[] args) => default;
    public static dynamic PropertyExists(params object[] args) => null;
    public static dynamic SetName(params object[] args) => null;
}
