// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class j5lVRGZKwiGIDBvJtwhk
{
    public static dynamic ToJson(params object[] args) => null;
}
