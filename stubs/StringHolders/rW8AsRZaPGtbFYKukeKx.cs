// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
using System.Threading.Tasks;

public static class rW8AsRZaPGtbFYKukeKx
{
    public static Task<dynamic> ipeZJuAnOuK(params object[] args) => Task.FromResult<dynamic>(null);
}
