// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class InstanceHolder096
{
    public static readonly object SharedInstance199 = null;

    public static bool yFdJ8mObn(string value, char c, object slot) => false;
}
