namespace Velrinex.Types;

/// <summary>
///     Model für LicenseType
/// </summary>
public partial interface ILicenseTypeModel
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
    ///     Administrator
    /// </summary>
    bool Administrator { get; set; }

    /// <summary>
    ///     DatabaseCreator
    /// </summary>
    bool DatabaseCreator { get; set; }

    /// <summary>
    ///     Active
    /// </summary>
    bool Active { get; set; }

    /// <summary>
    ///     LicenseCountRelevant
    /// </summary>
    bool LicenseCountRelevant { get; set; }

    /// <summary>
    ///     Ebene
    /// </summary>
    int Level { get; set; }
}
