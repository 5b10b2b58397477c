// Stand-in for a hidden string holder (see StringHolders.csproj): the expression field editor reads
// WindowLanguage.UNNNNN, where the number picks a hidden text. It decodes nothing and returns the
// number as text.
public static class WindowLanguage
{
    public static string U59087 => "59087";
}
