// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
using System.Threading.Tasks;

public static class InstanceHolder032
{
    public static readonly object Instance05 = null;
    public static readonly object Instance = null;
    public static readonly object Instance19 = null;

    public static Task<dynamic> Invoke(params object[] args) => Task.FromResult<dynamic>(null);
}
