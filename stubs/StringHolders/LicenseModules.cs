// Stand-in for the licence server (not a hidden holder; it shares this project with the other
// licence stand-in, LicenseMinutesCounter): the shipped client asked which licensed modules exist
// (the window buttons ask for the server administration module). No licence server is here, so it
// always refuses: no module is licensed.

public static class LicenseModules
{
    public static bool IsModuleLicensed(string module) => false;
}
