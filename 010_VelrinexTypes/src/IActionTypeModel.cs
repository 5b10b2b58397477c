namespace Velrinex.Types;

/// <summary>
///     Model für ActionType
/// </summary>
public interface IActionTypeModel
{
    /// <summary>
    ///     Name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    ///     Code
    /// </summary>
    string Code { get; set; }

    /// <summary>
    ///     Guid
    /// </summary>
    string Guid { get; set; }
}
