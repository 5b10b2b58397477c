/*
 * AND is 0 and OR is 1; NONE sits apart at 100.
 */
namespace Velrinex.Types
{
    public enum eFieldConjunction
    {
        AND = 0,
        OR,
        NONE = 100
    }
}
