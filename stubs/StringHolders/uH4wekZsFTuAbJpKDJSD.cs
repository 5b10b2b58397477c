// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class uH4wekZsFTuAbJpKDJSD
{
    public static T anLZAN2gR<T>(params object[] args) => default;
}
