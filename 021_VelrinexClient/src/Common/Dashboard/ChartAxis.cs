/*
 * Chooses which chart data member a value binds to; NON means neither.
 */
namespace Velrinex.Client.Common.Dashboard;

public enum ChartAxis {
    NON                  = 0,
    ARGUMENT_DATA_MEMBER = 1,
    VALUE_DATA_MEMBER    = 2,
}
