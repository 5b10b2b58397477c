namespace Velrinex.Types;

/// <summary>
///     EMail_RecipientTypes
/// </summary>
public static class EMail_RecipientTypes
{
    /// <summary>
    ///     RecipientTypeTo
    /// </summary>
    public const string To = "346d929f-cf17-4354-948b-9318fccf63a4";

    /// <summary>
    ///     RecipientTypeCC
    /// </summary>
    public const string CC = "9df2c259-c4e8-4964-8be2-4a1769cafdce";

    /// <summary>
    ///     RecipientTypeBCC
    /// </summary>
    public const string BCC = "26cd8e98-26a6-4165-880b-f75af347190f";

    /// <summary>
    ///     RecipientTypeFrom
    /// </summary>
    public const string From = "26cd8e98-26a6-4165-880b-f75af347190a";
}
