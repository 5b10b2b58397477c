// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null.
public static class DateTimeCalculator
{
    public static readonly object MonthEnd = null;

    public static readonly object MonthStart = null;

    public static readonly object NextMonthStart = null;

    public static readonly object NextYearStart = null;

    public static readonly object PreviousMonthStart = null;

    public static readonly object PreviousYearStart = null;

    public static readonly object YearEnd = null;

    public static readonly object YearStart = null;

    public static dynamic Invoke(params object[] args) => null;
}
