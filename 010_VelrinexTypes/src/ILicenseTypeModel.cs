using System;

namespace Velrinex.Types
{
    /// <summary>
    /// Shared shape for the licence type entries listed by LicenseTypes.
    /// </summary>
    public interface ILicenseTypeModel
    {
        string Name { get; set; }
        string Code { get; set; }
        string Guid { get; set; }
        bool Administrator { get; set; }
        bool DatabaseCreator { get; set; }
        bool Active { get; set; }
    }
}
