// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it. It decodes nothing and does nothing; a call gives back the default value.
public static class DateValueConverter
{
    public static readonly object XJs30n3IfM = null;
    public static readonly object KDH3wUIHIM = null;
    public static readonly object gc0vY9my1u = null;

    public static object yFdJ8mObn(object value, object slot) => null;
}
