// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class InstanceHolder070
{
    public static readonly object SharedInstance164 = null;

    public static object yFdJ8mObn(object value, string name, object slot) => null;
}
