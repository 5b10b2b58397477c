namespace Velrinex.Types;

/// <summary>
///     <see cref="ClientServerFeatureCompatibility" />
/// </summary>
public enum ClientServerFeatureCompatibility
{
    /// <summary>
    ///     Kompatibel
    /// </summary>
    Compatible,

    /// <summary>
    ///     Nicht Kompatibel
    /// </summary>
    NotCompatible
}
