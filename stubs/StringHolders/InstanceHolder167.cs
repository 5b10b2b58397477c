// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
using System.Threading.Tasks;

public static class InstanceHolder167
{
    public static readonly object Instance01 = null;
    public static readonly object Instance05 = null;

    public static dynamic Invoke(params object[] args) => null;
    public static Task<dynamic> LogFormat(params object[] args) => Task.FromResult<dynamic>(null);
    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object Instance03 = null;
    public static readonly object Instance04 = null;
    public static readonly object Instance10 = null;
}
