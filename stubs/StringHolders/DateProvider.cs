// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null.
public static class DateProvider
{
    public static readonly object NowGetter = null;

    public static readonly object TodayGetter = null;

    public static dynamic Now => null;

    public static dynamic Invoke(params object[] args) => null;
}
