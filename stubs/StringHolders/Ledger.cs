// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
using System.Threading.Tasks;

public static class Ledger
{
    public static readonly object Primary = null;

    public static Task<string> Invoke(params object[] args) => Task.FromResult<string>(null);
    public static readonly object Cached = null;
}
