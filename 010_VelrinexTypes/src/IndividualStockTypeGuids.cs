namespace Velrinex.Types;

/// <summary>
///     GUIDs für individuelle Bestände
/// </summary>
public static class IndividualStockTypeGuids
{
    /// <summary>
    ///     Für Auftragsposition
    /// </summary>
    public const string OrderPosition = "4a5d2591-7ca1-49af-b38c-4111de2bf128";

    /// <summary>
    ///     Für Projekt
    /// </summary>
    public const string Project = "e52388e4-df51-4d73-bdab-89188c60dd57";
}
