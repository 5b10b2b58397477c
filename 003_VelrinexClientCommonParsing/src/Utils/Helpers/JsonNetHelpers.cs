/*
 * Provides two helpers for Newtonsoft.Json: one parses a JSON object while treating blank input as
 * empty, and the other checks whether a string parses as a JSON object or array.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.Parsing.Utils.Helpers {

    using System;

    public static class JsonNetHelpers {

        #region public methods

        /// <summary>
        /// Null, empty or whitespace input yields an empty JObject; other input that is not a JSON
        /// object still throws.
        /// </summary>
        public static JObject ParseJobjectSafe(string json) {
            if (String.IsNullOrWhiteSpace(json))
                json = "{}";
            return JObject.Parse(json);
        }

        public static bool IsValidJson(this string strInput) {
            // Calling this on a null string throws NullReferenceException.
            strInput = strInput.Trim();
            // Only bracketed text is parsed, so valid scalars such as 42 or "x" return false.
            if ((strInput.StartsWith("{") && strInput.EndsWith("}")) || //For object
                (strInput.StartsWith("[") && strInput.EndsWith("]"))) //For array
            {
                try {
                    JToken.Parse(strInput);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else {
                return false;
            }
        }

        #endregion public methods

    }

}
