/*
 * Holds one GUID string, in upper-case hex, for sales planning.
 */
namespace Velrinex.Types
{
    public static class PeriodTypeGuids
    {
        public const string SalesPlanning = "47E33D79-DADC-47A0-84A6-9FE75F5429B7";
    }
}
