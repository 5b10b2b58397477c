// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class StringComparisonHelper
{
    public static readonly object PElvd8CWSE = null;
    public static readonly object HGqJ8dJZxT = null;
    public static readonly object GFR4QsSB1U = null;

    public static bool yFdJ8mObn(string a, string b, object slot) => false;
}
