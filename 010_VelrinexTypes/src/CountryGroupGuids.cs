namespace Velrinex.Types;

/// <summary>
///     Länder-Gruppen GUIDs
/// </summary>
public static class CountryGroupGuids
{
    /// <summary>
    ///     Europäische Union
    /// </summary>
    public const string EuropeanUnion = "0adcdc2d-0ea9-4ff3-9dd3-7bf8f7c45534";
}
