using System;

namespace Velrinex.Types
{
    /// <summary>
    /// Shared shape for the licence type entries listed by LicenseTypes.
    /// </summary>
    public partial interface ILicenseTypeModel
    {
    }
}
