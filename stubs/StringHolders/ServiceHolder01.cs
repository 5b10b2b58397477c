// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing.
public static class ServiceHolder01
{
    public static readonly object Instance03 = null;
    public static readonly object Instance04 = null;
    public static readonly object Instance19 = null;
    public static readonly object Instance20 = null;

    public static void yFdJ8mObn(object target, object value, object slot) { }
}
