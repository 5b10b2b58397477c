namespace Velrinex.Types;

/// <summary>
/// Field names of the report table (T_SYS_Report).
/// </summary>
public static class T_SYS_Report
{
    /// <summary>
    /// GUID
    /// </summary>
    public const string GUID = "GUID";
}
