// Stand-in for a hidden string lookup (see StringHolders.csproj): the server connector calls it as
// S(number, key). It decodes nothing and returns the number it was given.
// Its callers in the server connector import its namespace.
namespace StringHolders
{
    public static class ServerConnectorStrings
    {
        public static string S(string id, string key) => id;
    }
}
