/*
 * Per-setting deny or allow; Default is the zero, unset value.
 */
namespace Velrinex.Types
{
    public enum eAuthorizationSettingType
    {
        Default = 0,
        Deny = 1,
        Allow = 2,
        
    }
}
