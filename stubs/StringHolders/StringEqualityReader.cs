// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class StringEqualityReader
{
    public static readonly object nk644uCJra = null;

    public static string yFdJ8mObn(object value, object slot) => null;
}
