using System;

namespace Velrinex.Types
{
    /// <summary>
    /// Collection of known Language GUIDs
    /// </summary>
    public abstract class cDefaultLanguageGUIDS
    {
        /// <summary>
        /// Obsolete, use German instead.
        /// </summary>
        [Obsolete("Use 'German' instead.")]
        public const string German_Germany = "52bdb87c-7c2d-40d4-882f-5bd084b37e19";
        /// <summary>
        /// Obsolete, use German instead.
        /// </summary>
        [Obsolete("Use 'German' instead.")]
        public const string German_Austria = "52bdb87c-7c2d-40d4-882f-5bd084b37e19";
        /// <summary>
        /// The obsolete regional constants above share this GUID, so they are interchangeable with
        /// German in comparisons and switch cases.
        /// </summary>
        public const string German = "52bdb87c-7c2d-40d4-882f-5bd084b37e19";
        /// <summary>
        /// Obsolete, use English instead.
        /// </summary>
        [Obsolete("Use 'English' instead.")]
        public const string English_USA = "f20967ed-f47f-48b9-beff-078d40c041e4";
        /// <summary>
        /// Obsolete, use English instead.
        /// </summary>
        [Obsolete("Use 'English' instead.")]
        public const string English_Great_Britain = "f20967ed-f47f-48b9-beff-078d40c041e4";
        public const string English = "f20967ed-f47f-48b9-beff-078d40c041e4";
        /// <summary>
        /// Obsolete, use Russian instead.
        /// </summary>
        [Obsolete("Use 'Russian' instead.")]
        public const string Russian_Russia = "bbfcb45d-ecc0-4574-ab2f-6b46a53e6b53";
        public const string Russian = "bbfcb45d-ecc0-4574-ab2f-6b46a53e6b53";
        /// <summary>
        /// Obsolete, use Dutch instead.
        /// </summary>
        [Obsolete("Use 'Dutch' instead.")]
        public const string Dutch_Netherlands = "712693e3-d4ac-4f27-8376-b2199df3afb5";
        public const string Dutch = "712693e3-d4ac-4f27-8376-b2199df3afb5";
        /// <summary>
        /// Obsolete, use French instead.
        /// </summary>
        [Obsolete("Use 'French' instead.")]
        public const string French_France = "f66199d6-2f94-4445-9ac6-bed7256e8fde";
        public const string French = "f66199d6-2f94-4445-9ac6-bed7256e8fde";
        /// <summary>
        /// Obsolete, use Hungarian instead.
        /// </summary>
        [Obsolete("Use 'Hungarian' instead.")]
        public const string Hungarian_Hungary = "e89d2d95-676c-4f12-b4db-01d5217da9bb";
        public const string Hungarian = "e89d2d95-676c-4f12-b4db-01d5217da9bb";
        public const string Polish = "84aa6b1a-22e5-4652-a034-098ce6fae191";
        public const string Czech = "ee562796-7413-4b3d-a25f-16b9e433c9d9";
        public const string Slovak = "36238ddb-5f59-45aa-9572-ab2989f040f9";
        public const string Spanish = "84105403-5708-421c-aa72-3c1dde9642b9";
        /// <summary>
        /// These entries are static fields, not constants, so they cannot be used as switch case
        /// labels and can be reassigned at runtime.
        /// </summary>
        public static string Italian = "be915abc-cef2-4fcc-9b25-55b4b2e7bdd9";
        public static string Finnish = "89ab3525-3560-4849-97dc-3c20a12d0e40";
        public static string Greek = "d6317a63-3898-4ec4-ae11-793a831523fd";
        public static string Norwegian = "4543ea5e-ed6a-45c0-99c6-c443490c4d53";
        public static string Swedish = "e5ba416d-1018-4249-beb7-67f5f3678f0d";
        public static string Danish = "ca5ecad1-c60c-4156-8fa9-1c2ac5c71cfa";
        public static string Portuguese = "e9e5e67d-86b1-4892-8bd1-95413e65a628";
        public const string Klingon = "aa148e8c-b3f6-4bb3-b297-a73e647d372c";
        /// <summary>
        /// Obsolete, use integer based field lookup instead.
        /// Returns the short name of the language identified by the given language GUID
        /// </summary>
        [Obsolete]
        public static string GetShortName(string languageGuid)
        {
            // The switch compares strings ordinally and case-sensitively, so an upper-case GUID
            // falls through to the default.
            switch (languageGuid)
            {
                case cDefaultLanguageGUIDS.English:
                    return "en";
                case cDefaultLanguageGUIDS.German:
                    return "de";
                case cDefaultLanguageGUIDS.French:
                    return "fr";
                case cDefaultLanguageGUIDS.Russian:
                    return "ru";
                case cDefaultLanguageGUIDS.Dutch:
                    return "nl";
                case cDefaultLanguageGUIDS.Hungarian:
                    return "hu";
                case cDefaultLanguageGUIDS.Klingon:
                    return "tlh";
                // Unknown, null or unlisted languages such as Polish or Italian yield an empty
                // string, which the helpers below treat as no suffix.
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Obsolete, use integer based field lookup instead.
        /// Returns the short name of a field based on current language GUID for example
        /// <code>"cnm" =>  "en/de" => "cnm_en"</code>
        /// </summary>
        [Obsolete]
        public static string GetShortFieldName(string fieldName, string languageGuid)
        {
            // For example "cnm" with English gives "cnm_en"; with an unmapped language the field
            // name is returned unchanged.
            var mvShortName = GetShortName(languageGuid);
            if (mvShortName != string.Empty)
            {
                // Underscores are stripped from the short name so the single separator added here
                // stays the only one; for example "tlh" stays "tlh".
                return fieldName + "_" + mvShortName.Replace("_", string.Empty);
            }
            return fieldName;
        }
        /// <summary>
        /// Obsolete, use integer based field lookup instead.
        /// Returns the caption with the short name of the language appended, for example
        /// <code>"Common Name" =>  "en" => "Common Name (en)"</code>
        /// </summary>
        [Obsolete]
        public static string GetShortFieldCaption(string caption, string languageGuid)
        {
            // For example "Common Name" with German gives "Common Name (de)"; an unmapped language
            // returns the caption unchanged.
            var mvShortName = GetShortName(languageGuid);
            if (mvShortName != string.Empty)
            {
                return caption + " (" + mvShortName + ")";
            }
            return caption;
        }
    }
}
