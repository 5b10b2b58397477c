// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
using System.Threading.Tasks;

public static class StateHolder38
{
    public static readonly object Holder38Slot01 = null;

    public static Task<dynamic> Invoke(params object[] args) => Task.FromResult<dynamic>(null);
}
