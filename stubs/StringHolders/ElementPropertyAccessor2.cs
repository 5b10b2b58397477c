// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
using System.Threading.Tasks;

public static class ElementPropertyAccessor2
{
    public static readonly object Instance01 = null;
    public static readonly object Instance11 = null;
    public static readonly object Instance12 = null;
    public static readonly object Instance13 = null;
    public static readonly object Instance14 = null;
    public static readonly object Instance15 = null;
    public static readonly object Instance16 = null;
    public static readonly object Instance17 = null;
    public static readonly object Instance18 = null;
    public static readonly object Instance19 = null;
    public static readonly object Instance20 = null;

    public static Task<dynamic> anLZAN2gR(params object[] args) => Task.FromResult<dynamic>(null);
}
