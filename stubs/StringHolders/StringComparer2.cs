// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class StringComparer2
{
    public static readonly object PQs7om6GIc = null;

    public static int yFdJ8mObn(string a, string b, System.StringComparison comparison, object slot) => 0;
}
