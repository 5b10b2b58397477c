/*
 * Aggregate functions numbered by position, from AVG 0 to Last 6.
 */
namespace Velrinex.Types
{
    public enum eFieldAggregate
    {
        AVG = 0,
        COUNT,
        MAX,
        MIN,
        SUM,
        First,
        Last
    }
}
