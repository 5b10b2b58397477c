namespace Velrinex.Types;

/// <summary>
///     EMail_Format
/// </summary>
public static class EMail_Format
{
    /// <summary>
    ///     HTML
    /// </summary>
    public const string HTML = "b59b2cda-ee88-48e1-b52c-a5a25e5a54dd";

    /// <summary>
    ///     RTF
    /// </summary>
    public const string RTF = "3e005173-598f-46c8-8376-d89583e3ad07";

    /// <summary>
    ///     Text
    /// </summary>
    public const string Text = "926f4a53-40a6-40a3-9fac-f0c48a650efa";
}
