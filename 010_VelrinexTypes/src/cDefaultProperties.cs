/*
 * Six GUID-formatted property identifiers kept as constants.
 */
namespace Velrinex.Types
{
    public static class cDefaultProperties
    {
        /// <summary>
        /// CountryType here has a different value from cDefaultClasses.CountryType, so the two
        /// constants are not interchangeable even though they share a name.
        /// </summary>
        public const string CountryType = "f2b78eb0-1ac9-4e99-9889-fe66c9d4349b";  // CountryType
        public const string TaxClass = "347c03d4-bf66-427d-a260-797db31850ec"; // TaxClass
        public const string AccountingGroupProduct = "6ee0d805-bea8-477c-a1d5-2db8422de61d"; // AccountingGroupProduct
        public const string AccountingGroupCustomer = "0af42687-dcd6-4e0e-988f-87b052b6488c"; // AccountingGroupCustomer
        public const string ERL = "dcfd9529-e5d7-4a45-8dfc-1d7a4345c02a"; // ERL
        public const string ERS = "2d8cb5d5-7ccc-466d-8145-eaa2082dcce4"; // ERS
    }
}
