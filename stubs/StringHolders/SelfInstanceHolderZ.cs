// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
using System.Threading.Tasks;

public static class SelfInstanceHolderZ
{
    public static readonly object AgeO9xxegqe = null;
    public static readonly object tSrO9WLcify = null;

    public static Task<dynamic> anLZAN2gR(params object[] args) => Task.FromResult<dynamic>(null);
}
