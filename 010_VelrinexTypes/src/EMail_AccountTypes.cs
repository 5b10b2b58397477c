namespace Velrinex.Types;

/// <summary>
///     EMail_AccountTypes
/// </summary>
public static class EMail_AccountTypes
{
    /// <summary>
    ///     POP3
    /// </summary>
    public const string POP3 = "498fa9d7-1e7c-4882-bd86-69bd380cff00";

    /// <summary>
    ///     IMAP
    /// </summary>
    public const string IMAP = "498fa9d7-1e7c-4882-bd86-69bd380cff01";

    /// <summary>
    ///     SMTP
    /// </summary>
    public const string SMTP = "498fa9d7-1e7c-4882-bd86-69bd380cff02";
}
