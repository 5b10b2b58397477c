using Velrinex.Types;

namespace Velrinex.Types
{
    /// <summary>
    /// VelrinexBasic = 3 continues the numeric sequence after the two versions.
    /// </summary>
    public enum eServerVersion
    {
        Version1 = 1,
        Version2 = 2,
        VelrinexBasic = 3
    }
}
