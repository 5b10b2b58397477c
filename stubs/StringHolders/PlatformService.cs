// Stand-in for a hidden call holder (see StringHolders.csproj): the main window's app start
// (OnStartApp) goes through it with a number; the call it hides is unknown, so it does nothing and
// returns null.

public static class PlatformService
{
    public static class ClientActionFactory
    {
        public static dynamic ServerOpenTaskAction(params object[] args) => null;
    }
}
