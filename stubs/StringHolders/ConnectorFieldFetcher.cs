// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class ConnectorFieldFetcher
{
    public static readonly object Py0VzK8iD5 = null;

    public static System.Threading.Tasks.Task<dynamic> yFdJ8mObn(object connector, string name, bool flag, object slot) => System.Threading.Tasks.Task.FromResult<dynamic>(null);
}
