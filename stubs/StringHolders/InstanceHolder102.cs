// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class InstanceHolder102
{
    public static readonly object SharedInstance205 = null;

    public static bool yFdJ8mObn(object value, object slot) => false;
}
