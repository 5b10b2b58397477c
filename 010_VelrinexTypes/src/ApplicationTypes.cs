/*
 * Holds GUID constants for application platforms and a lookup from each GUID to a display label.
 * The static constructor fills ItemDictionary before the field is first read. So it holds the nine
 * entries unless other code replaces or changes this public field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrinex.Types
{
    public abstract class ApplicationTypes
    {
        #region Datenfelder

        /// <summary>
        /// The keys are the same lowercase GUID strings as the constants below. Dictionary compares
        /// keys ordinally and case-sensitively by default, so an uppercase GUID finds no entry.
        /// </summary>
        public static Dictionary<string, string> ItemDictionary;

        public const string Windows = "53983fef-007e-4be3-b318-b1c23af45451";

        public const string DLL = "52ce7d42-ec42-4ff7-9b44-f9d94b9884f5";

        public const string iOS = "af5e089e-ea51-4dd3-81be-a2027243c94b";

        public const string Android = "e5179fe8-1310-4fd9-87fe-95de1cac7e59";

        public const string WindowsRT = "a5f7631a-db14-43ae-b2b7-8ed3aca30463";

        public const string WindowsMobile = "d4011227-8d74-41ec-8700-70e928f6add6";

        public const string OSX = "0b1592b7-ecef-4f4b-b659-c83bc6a63b19";

        public const string Web = "6f205bff-05e7-48d0-97f9-c5f34ce93cc8";

        public const string Global = "a0f73188-867f-40f2-86c0-6a288780b52d";

        #endregion

        #region Konstruktor

        static ApplicationTypes()
        {
            // The key literals repeat the constant values, so both must change together. For
            // example, ItemDictionary[OSX] gives "Mac OSX".
            ItemDictionary = new Dictionary<string, string>()
            {
                {"53983fef-007e-4be3-b318-b1c23af45451","Windows D7, XP"},
                {"52ce7d42-ec42-4ff7-9b44-f9d94b9884f5","DLL, EXE-File"},
                {"af5e089e-ea51-4dd3-81be-a2027243c94b","iOS"},
                {"e5179fe8-1310-4fd9-87fe-95de1cac7e59","Android"},
                {"a5f7631a-db14-43ae-b2b7-8ed3aca30463","Windows RT"},
                {"d4011227-8d74-41ec-8700-70e928f6add6","Windows 8 Phone"},
                {"0b1592b7-ecef-4f4b-b659-c83bc6a63b19","Mac OSX"},
                {"6f205bff-05e7-48d0-97f9-c5f34ce93cc8","Web"},
                {"a0f73188-867f-40f2-86c0-6a288780b52d","Global"},
            };
        }

        #endregion
    }
}
