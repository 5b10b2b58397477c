/*
 * Maps fourteen event names to GUID-formatted identifiers; each constant's name matches a string
 * constant with the same text in cEventNames, so a caller can pair an event name with its
 * identifier by member name.
 */
namespace Velrinex.Types
{
    public static class cEventNameGUIDS
    {
        /// <summary>
        /// The Before and After SQL events appear here as insert, update and delete triples;
        /// cEventNames has more events, such as BeforeRealSqlInsert, that get no identifier in this
        /// class.
        /// </summary>
        public const string BeforeSqlInsert = "fd5d97c0-f3f1-4036-a6f0-24e8db0c6349"; // BeforeSqlInsert
        public const string BeforeSqlUpdate = "97627c71-bbc4-47e6-aba8-0142d13412da"; // BeforeSqlUpdate
        public const string BeforeSqlDelete = "41514edf-1bdb-4882-918f-6ea252e995b4"; // BeforeSqlDelete
        public const string AfterSqlInsert = "5ac30618-4b52-4f82-a2ed-3ffae7044970"; // AfterSqlInsert
        public const string AfterSqlUpdate = "860e43be-06d7-40b8-9f3a-80d53f4505a5"; // AfterSqlUpdate
        public const string AfterSqlDelete = "adbdee19-650b-4577-9509-1780abe5dc56"; // AfterSqlDelete
        public const string BeforeAddNew = "31002714-ef6f-481f-845e-25019c430c26"; // BeforeAddNew
        public const string BeforeEdit = "91b48775-9824-4264-8102-e5bd018123e2"; // BeforeEdit
        public const string BeforeDelete = "7b54ca58-cd2b-4e26-a821-758ce5ad99f7"; // BeforeDelete
        public const string GetDefaultValues = "abc7aefd-c25d-4446-813d-2cd251e3f558"; // GetDefaultValues
        public const string ValueChanged = "9944f933-3b77-4e85-92db-4b01ab6536ac"; // ValueChanged
        public const string GetAdditionalFilter = "93b869b1-77b7-4fa6-8da8-fa282b288ec0"; // GetAdditionalFilter
        public const string DoAction = "d1737b4e-3ba0-4bae-8f15-5a3800749b81"; // DoAction
        public const string DoObjectProcess = "edd922cd-a133-4c00-9dac-c6253e65a29e"; // DoObjectProcess
    }
}
