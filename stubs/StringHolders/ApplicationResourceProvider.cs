// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class ApplicationResourceProvider
{
    public static readonly object CORODB7jBVf = null;
    public static readonly object ConfirmMessage = null;
    public static readonly object ErrorMessage = null;
    public static readonly object OUbOD4rMWd7 = null;
    public static readonly object m5nODCMdvFi = null;

    public static dynamic Invoke(params object[] args) => null;
    public static dynamic anLZAN2gR(params object[] args) => null;
}
