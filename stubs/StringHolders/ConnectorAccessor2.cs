// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class ConnectorAccessor2
{
    public static readonly object N6IZscuwIRE = null;
    public static readonly object mY8Zgp3PJAC = null;
    public static readonly object pTKZ8sj8TD8 = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
    public static readonly object Instance = null;
    public static readonly object d6JZFcALWq7 = null;
    public static readonly object Default = null;
    public static readonly object Getter = null;
    public static dynamic Invoke(params object[] args) => null;
    public static readonly object Primary = null;
    public static readonly object Secondary = null;
}
