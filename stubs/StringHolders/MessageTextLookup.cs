// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class MessageTextLookup
{
    public static readonly string DefaultValueSaved = null;
    public static readonly object ErrorOccurred = null;
    public static readonly object mM9h6YJF522 = null;
    public static readonly object Text = null;

    public static dynamic anLZAN2gR(params object[] args) => null;
    public static dynamic Invoke(params object[] args) => null;
}
