// Stand-in for a hidden call holder (see StringHolders.csproj): the dashboard's default variable
// values call Invoke(ref date, count, Instance1). The call it hides is unknown, so it does nothing
// and returns null.
public static class SharedInstanceHolder42
{
    public static readonly object Instance1 = null;

    public static dynamic Invoke(ref System.DateTime value, int count, object slot) => null;
}
