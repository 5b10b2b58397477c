// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
using System.Threading.Tasks;

public static class Path2
{
    public static readonly object Seventh = null;
    public static readonly object Seventeenth = null;

    public static Task<dynamic> anLZAN2gR(params object[] args) => Task.FromResult<dynamic>(null);
    public static Task<dynamic> Invoke(params object[] args) => Task.FromResult<dynamic>(null);
}
