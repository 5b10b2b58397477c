namespace Velrinex.Client.Windows.ServerInterface.Logging;

/// <summary>
/// Columns of the server's debug log table that VelrinexLog writes.
/// </summary>
public static class cDebugLog_Velrinex_Fields
{
    public const string Schanwendungsname = nameof(Schanwendungsname);
    public const string Schmeldung = nameof(Schmeldung);
    public const string Schzusatzinfos = nameof(Schzusatzinfos);
    public const string Enclient = nameof(Enclient);
    public const string Enwarnlevel = nameof(Enwarnlevel);
    public const string Datum = nameof(Datum);
    public const string Enuser = nameof(Enuser);
}
