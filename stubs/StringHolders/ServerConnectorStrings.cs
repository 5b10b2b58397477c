// Stand-in for a hidden string lookup (see StringHolders.csproj): the server connector calls it as
// S(number, key). It decodes nothing and returns the number it was given.
// It sits in the namespace of its only caller.
namespace Velrinex.Client.Common.ServerConnector
{
    public static class ServerConnectorStrings
    {
        public static string S(string id, string key) => id;
    }
}
