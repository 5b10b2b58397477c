// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing; a constant gives
// back its own name.
public static class Cons
{
    public const string M3 = nameof(M3);
}
