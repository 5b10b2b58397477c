/*
 * Holds GUID strings for three picking strategies: one-step by customer order, one-step by
 * customer, and two-step variable.
 */
namespace Velrinex.Types
{
    public static class PickingStrategyGuids
    {
        public const string OneStepByCustomerOrder = "1f9c8c2f-ce15-4d68-8497-40a5787af0fa";
        public const string OneStepByCustomer = "53353045-7f59-45d1-81a7-833a4e72c773";
        public const string TwoStepVariable = "6d4e7d79-3324-48e6-bd96-1937a2e2eb16";
    }
}
