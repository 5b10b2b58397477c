// Stand-in for a hidden string holder (see StringHolders.csproj): the texts it hides are unknown,
// so each member gives back null.

public static class Orbit
{
    public static readonly string TypePrefix = null;
    public static readonly string Ninth = null;
    public static readonly string Tenth = null;
    public static readonly string Eleventh = null;
    public static readonly string Nineteenth = null;
    public static readonly string Twentieth = null;

    public static string Sixth() => null;
}
