namespace Velrinex.Types;

/// <summary>
///     GUIDs der Standard Namen
/// </summary>
public static class AuthorizationSettingTypeGUIDS
{
    /// <summary>
    ///     Default
    /// </summary>
    public const string Default = "8cba857c-3ea1-4104-9c33-353c95d16e6e";

    /// <summary>
    ///     Deny -> Verweigern
    /// </summary>
    public const string Deny = "543db90e-5af9-4ea8-b640-38faf7be3e5d";

    /// <summary>
    ///     Allox -> Erlauben
    /// </summary>
    public const string Allow = "b4d542a0-eea5-469d-b63d-dec8137b49c1";
}
