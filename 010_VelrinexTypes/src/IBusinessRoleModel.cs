namespace Velrinex.Types;

/// <summary>
///     Model für BusinessRole
/// </summary>
public interface IBusinessRoleModel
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

    /// <summary>
    ///     Active
    /// </summary>
    bool Active { get; set; }
}
