namespace Velrinex.Types;

/// <summary>
///     GUIDs der Standard Namen
/// </summary>
public static class FulltextSearchTypeGUIDS
{
    /// <summary>
    ///     None
    /// </summary>
    public const string None = "1c9df07c-2d53-4f59-a5ac-52f39e800235";

    /// <summary>
    ///     NoneAsterix
    /// </summary>
    public const string NoneAsterix = "eef8d22f-c834-4cca-bd3c-fabff365a4a4";

    /// <summary>
    ///     AsterixNone
    /// </summary>
    public const string AsterixNone = "6a53ec1c-9131-48c5-bb3d-69da501fb667";

    /// <summary>
    ///     AsterixAsterix
    /// </summary>
    public const string AsterixAsterix = "19a1a37c-4015-4352-b6e4-6d3d54e18bc1";
}
