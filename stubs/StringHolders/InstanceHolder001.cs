// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class InstanceHolder001
{
    public static readonly object SharedInstance004 = null;
    public static readonly object SharedInstance006 = null;
    public static readonly object SharedInstance011 = null;
    public static readonly object SharedInstance012 = null;
    public static readonly object SharedInstance016 = null;

    public static string yFdJ8mObn(object value, object slot) => null;
}
