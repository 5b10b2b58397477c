// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class CalendarRules
{
    public static readonly object Instance = null;
    public static System.Threading.Tasks.Task<dynamic> Invoke(params object[] args) => System.Threading.Tasks.Task.FromResult<dynamic>(null);
}
