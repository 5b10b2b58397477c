// Stand-in for a hidden string table (see StringHolders.csproj): tr.Tables["key"] decodes nothing
// and returns the key it was given.
// Its callers in the server connector import its namespace.
namespace StringHolders
{
    public static class tr
    {
        public static readonly Table Tables = new Table();

        public sealed class Table
        {
            public string this[string key] => key;
        }
    }
}
