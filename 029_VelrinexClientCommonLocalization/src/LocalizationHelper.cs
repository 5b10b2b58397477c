namespace Velrinex.Client.Common.Localization {
    using System.Linq;
    using Velrinex.Client.Common.Utils;

    /// <summary>
    /// Class to assist in automatic localization. Enables fallback for string which have been discovered but not yet added to resources.
    /// </summary>
    public abstract class LocalizationHelper {
        /// <summary>
        /// A function meant to be used in binding, that returns numeric input text unchanged and otherwise its non-empty words joined and decorated.
        /// </summary>
        /// <param name="text">Input text.</param>
        /// <returns>The resulting text.</returns>
        public static string FakeLocalize(string text) {
            // Numeric text is returned unchanged. int.TryParse honours the current culture and
            // allows surrounding whitespace, so " 42" is also returned as is.
            if (int.TryParse(text, out _)) {
                return text;
            }
            // Splitting on single spaces leaves empty entries for repeated spaces. This filter
            // drops them, so "Save  all" becomes "{Save}{all}". Null text throws here. Empty text
            // gives no words, so the result is "{}".
            var tokens = from w in text.Split(' ') where w.Length > 0 select w;
            var chars = from w in tokens select w;
            return "{" + string.Join("}{", chars) + "}";
        }

        /// <summary>
        /// Returns true if the specified text is a place holder text and therefore not needing localization.
        /// </summary>
        /// <param name="text">The input text.</param>
        /// <returns><code>true</code> if the specified text is a place holder text.</returns>
        public static bool IsPlaceHolderText(string text) {
            return text.StartsWith("{") && text.EndsWith("}");
        }

        /// <summary>
        /// Identifies the place holder identifier from the input key.
        /// </summary>
        /// <param name="key">The input string.</param>
        /// <returns>The place holder id.</returns>
        public static string GetPlaceHolderId(string key) {
            // The first two and last two characters are stripped. For example, "{{ab}}" (length 6)
            // gives Substring(2, 2) = "ab". Keys shorter than 5 characters give an empty string.
            return key.Length >= 5 ? key.Substring(2, key.Length - 2 - 2) : string.Empty;
        }

        /// <summary>
        /// Returns decorated input for missing/modified resx strings.
        /// </summary>
        /// <param name="resxId">The resx key.</param>
        /// <returns>The decorated output.</returns>
        public static string DecorateResx(string resxId) {
            // The "$" prefix marks a key that was looked up but had no resource, so it shows
            // visibly in the UI.
            return "$" + resxId;
        }

        /// <summary>
        /// Returns decorated input for missing/modified resx strings.
        /// </summary>
        /// <param name="resxId">The resx key.</param>
        /// <returns>The decorated output.</returns>
        public static string DecorateMissingResx(string resxId) {
            // The "_" prefix is a separate marker from DecorateResx, so the two cases can be told
            // apart on screen.
            return "_" + resxId;
        }

        /// <summary>
        /// Gets a global string from resources.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The string.</returns>
        public static string GetStringFromGlobal(string name) {
            // The "global." prefix is added before lookup. The fallback shows the full prefixed
            // key, so the missing .ResX entry can be identified directly.
            string caption = GetString("global." + name, out bool found);
            return found ? caption : DecorateResx("global." + name);
        }

        /// <summary>
        /// Gets the string from resx.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="found">if set to <c>true</c> [found].</param>
        /// <returns>The string.</returns>
        public static string GetString(string key, out bool found) {
            // This uses ClientResources.Culture, the same culture the generated properties use, so
            // both paths return the same language.
            string search = ClientResources.ResourceManager.GetString(key, ClientResources.Culture);
            // A key that exists with an empty value counts as found. Only a null result means
            // missing.
            found = search != null;
            return search;
        }

        /// <summary>
        /// Gets the string from resx.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The string.</returns>
        public static string GetString(string key) {
            return GetString(key, out _);
        }
    }
}
