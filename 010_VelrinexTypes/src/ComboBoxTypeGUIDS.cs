namespace Velrinex.Types;

/// <summary>
///     GUIDs der Standard Namen
/// </summary>
public static class ComboBoxTypeGUIDS
{
    /// <summary>
    ///     Automatic
    /// </summary>
    public const string Automatic = "7ad5c498-862b-426f-9e5f-bed081d112a6";

    /// <summary>
    ///     Normal
    /// </summary>
    public const string Normal = "bdacd120-f250-4e3f-a249-61def9875ebe";

    /// <summary>
    ///     Extended
    /// </summary>
    public const string Extended = "cfaa1249-9378-4e2a-9ad7-95ac525d01c3";
}
