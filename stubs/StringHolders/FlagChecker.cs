// Stand-in for a hidden call holder (see StringHolders.csproj): the call it hides is unknown, so
// it does nothing and returns the default.
public static class FlagChecker
{
    public static readonly object Target = null;

    public static bool Check(object target) => false;
}
