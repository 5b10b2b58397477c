// Stand-in for a hidden string holder (see StringHolders.csproj): the texts it hides are unknown,
// so each is null.
public static class InputBindings
{
    public static readonly string Initial = null;
    public static readonly string Final = null;
    public static readonly string Previous = null;
    public static readonly string Backup = null;
}
