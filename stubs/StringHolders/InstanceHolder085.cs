// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class InstanceHolder085
{
    public static System.Threading.Tasks.Task<dynamic> Invoke(params object[] args) => System.Threading.Tasks.Task.FromResult<dynamic>(null);
    public static readonly object Slot01 = null;
}
