// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task); a lookup by number gives
// back the number as text.
using System.Threading.Tasks;

public static class InstanceHolder524
{
    public static readonly object Instance01 = null;
    public static readonly object Instance02 = null;
    public static Task<dynamic> Invoke(params object[] args) => Task.FromResult<dynamic>(null);
    public static Task<dynamic> anLZAN2gR(params object[] args) => Task.FromResult<dynamic>(null);
}
