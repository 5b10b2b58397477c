// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class CollectionAccess
{
    public static readonly object VLk4MG7x4c = null;

    public static object yFdJ8mObn(object value, object slot) => null;
}
