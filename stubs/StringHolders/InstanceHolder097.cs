// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class InstanceHolder097
{
    public static readonly object SharedInstance200 = null;

    public static System.Collections.Generic.IEnumerable<object> yFdJ8mObn(object value, object slot) => null;
}
