// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class StateHolder56
{
    public static readonly object RWIZ4S3FO4D = null;
    public static readonly object YQvZ4BtAWU0 = null;
    public static readonly object qhxZ454RUvW = null;
    public static readonly object ui9Z43nOhXB = null;
    public static readonly object z4DZ4oucCei = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object Instance = null;
    public static readonly object Slot01 = null;
    public static readonly object Slot02 = null;
    public static readonly object UtuZmEMre8k = null;
    public static readonly object uhmZmWphHTD = null;
    public static dynamic Invoke(params object[] args) => null;
}
