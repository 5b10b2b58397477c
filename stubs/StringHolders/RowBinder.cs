// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing.
public static class RowBinder
{
    public static readonly object YTPvfHZOLR = null;

    public static void yFdJ8mObn(object target, object value, object slot) { }
}
