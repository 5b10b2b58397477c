// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class ActiveClientAccessor
{
    public static readonly object e5q3iuUely = null;
    public static readonly object V4x3AtPHAy = null;

    public static string yFdJ8mObn(object value, object slot) => null;
}
