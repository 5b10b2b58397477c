// Stand-in for the licence server (not a hidden holder; it shares this project because the main
// window already refers to it): the main window asks how many unused licence minutes the session
// has. No licence server is here, so it always refuses: there are never any unused minutes (0),
// and the main window's refresh timer never starts.

public static class LicenseMinutesCounter
{
    public static int GetUnusedMinutesCount() => 0;
}
