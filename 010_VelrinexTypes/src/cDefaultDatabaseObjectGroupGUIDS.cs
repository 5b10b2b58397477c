/*
 * Fourteen GUID-formatted strings for database object groups, kept as constants so every caller
 * compares against the same text.
 */
using System;

namespace Velrinex.Types
{
    /// <summary>
    /// Each value is const, so it is copied into any assembly that uses it at compile time; a
    /// changed value only reaches callers once they are rebuilt.
    /// </summary>
    public static class cDefaultDatabaseObjectGroupGUIDS
    {
        /// <summary>
        /// String here is System.String through the using directive, which is the same type as the
        /// lowercase string keyword used in the other files.
        /// </summary>
        public const String FinancialAccounting = "0a090856-ecd6-4a3b-82ff-cf38c950cb87"; // Fibu
        public const String UserManagement = "ed64a52b-b1aa-4774-b569-dc2468642731"; // User
        public const String Internal = "2e59e306-f21d-4a6e-af78-3713355d96a4"; // Intern
        public const String Basicdata = "73b2fbc9-0d47-485e-8b9a-2eae97528b79"; // Grunddaten
        public const String Development = "0553e9d9-9be3-426b-aeea-c421f1d82331"; // Entwicklung
        public const String Sales = "2ea766ea-4abd-4c3e-a7f7-52b59680384d"; // Verkauf
        public const String Purchase = "3a9b9abc-8c09-4b79-bddf-b9bcb3c5d242"; // Einkauf
        public const String InventoryManagement = "dbcc930d-14fe-46a7-9405-6a21deb47d01"; // Lagerverwaltung
        public const String Organizer = "35863d46-8581-4204-a160-4e9645123fbf"; // Organizer
        public const String Texts = "adb8470c-fd29-4443-a2b5-06ab72ee8610"; // Texte
        public const String Marketing = "2644601f-d11b-4d0c-ae66-159b7ccf13ff"; // Mmarketing
        public const String Banking = "da09f6d0-32fb-4095-8f39-f9d3dc0b7bd9"; // Banken
        public const String Reports = "6de062ba-50b3-434e-8e39-f02a9b5e87e3"; // Auswertungen
        public const String Production = "1cb6a26b-ed35-42da-aaf4-1733b1c5d8e1"; // Produktion
    }
}
