// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class SelfInstanceHolderAo
{
    public static readonly object EmWZ0M7sMk8 = null;
    public static readonly object kwHZ0wHd9lR = null;
    public static readonly object descriptionTarget = null;
    public static readonly object nameTarget = null;
    public static dynamic Invoke(params object[] args) => null;
    public static dynamic anLZAN2gR(params object[] args) => null;
}
