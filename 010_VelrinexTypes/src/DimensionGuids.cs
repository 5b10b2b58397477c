namespace Velrinex.Types;

/// <summary>
///     Dimensions GUIDs
/// </summary>
public static class DimensionGuids
{
    /// <summary>
    ///     Länge
    /// </summary>
    public const string Length = "1d712ae3-59ef-4c4f-a2d6-0a0fdf691fae";

    /// <summary>
    ///     Fläche
    /// </summary>
    public const string Area = "7e1ba253-86ff-4804-b54f-271e5e9e14ad";

    /// <summary>
    ///     Rauminhalt der Länge ^ 3
    /// </summary>
    public const string Volume = "3328db49-5a12-4386-9ff2-58580e5f7da9";

    /// <summary>
    ///     Time
    /// </summary>
    public const string Time = "b59fe864-8a69-4bcb-acfa-7737e902c53f";

    /// <summary>
    ///     Dimensionlos
    /// </summary>
    public const string Dimensionless = "e6e5587e-75ea-4494-b996-b8d4ef6cb105";

    /// <summary>
    ///     Gewicht
    /// </summary>
    public const string Weight = "b2e87083-fb37-4e44-962c-c3b05d359046";
}
