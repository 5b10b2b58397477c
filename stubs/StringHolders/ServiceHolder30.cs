// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing.
public static class ServiceHolder30
{
    public static readonly object Instance01 = null;
    public static readonly object Instance02 = null;
    public static readonly object Instance11 = null;
    public static readonly object Instance12 = null;

    public static void yFdJ8mObn(object target, object value, object slot) { }
}
