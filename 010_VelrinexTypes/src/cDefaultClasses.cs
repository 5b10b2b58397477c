/*
 * Five GUID-formatted strings exposed as compile-time constants, so callers refer to each one by
 * name instead of repeating the text.
 */
namespace Velrinex.Types
{
    public static class cDefaultClasses
    {
        public const string Financiel = "b0d58e99-6a54-4005-b84f-a5ea2e125d7d"; // Financiel
        public const string CountryType = "b32e9328-ad5f-49ac-b53a-76b1ca9f769f"; // CountryType
        public const string TaxClasses = "f2b78eb0-1ac9-4e99-7789-fe66c9d4349b"; // TaxClasses
        public const string GUIDProperties = "368903d4-1ac9-4e99-7789-a5ea2e125d7d"; // GUIDProperties
        public const string ACC = "9fce7b2a-ccda-4813-afc2-96cd1249b908"; // ACC
    }
}
