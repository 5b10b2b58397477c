/*
 * Languages with explicit, non-consecutive numbers; 3 is unused, and Max is above every language
 * value.
 */
using Velrinex.Types;

namespace Velrinex.Types
{
    public enum eLanguages
    {
        German = 1,
        English = 2,
        Russian = 4,
        Dutch = 5,
        French = 6,
        Polish = 7,
        Hungarian = 8,
        Klingon = 49,
        Max = 50
    }
}
