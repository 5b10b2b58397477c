/*
 * Holds a language's server ID, name, code, localized name and legacy name; only LegacyName can be
 * changed after construction. GetCulture builds a CultureInfo from the code on first call and
 * caches it, but takes its date and number formats from the current culture at that moment.
 */
using System;
using System.Globalization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using System.Runtime.InteropServices;

namespace Velrinex.Client.Common.Utils.Types
{
    /// <summary>
    /// Language definitions
    /// </summary>
    public class Language
    {
        private Guid serverID;
        private string name;
        private string languageCode;
        private string localizedName;
        private string legacyName;
        private CultureInfo culture;

        public Guid ServerID
        {
            get => serverID;
            private set => serverID = value;
        }

        public string Name
        {
            get => name;
            private set => name = value;
        }

        /// <summary>
        /// Gets the language code (e. g. en -> english).
        /// </summary>
        public string LanguageCode
        {
            get => languageCode;
            private set => languageCode = value;
        }

        public string LocalizedName
        {
            get => localizedName;
            private set => localizedName = value;
        }

        public string LegacyName
        {
            get => legacyName;
            set => legacyName = value;
        }

        /// <summary>
        /// Retrieve the major language code (first two letters of language code)
        /// </summary>
        public string MajorLanguageCode => LanguageCode.Substring(0, 2);

        public Language(Guid guid, string name, string languageCode, string localizedName, string legacyName)
        {
            this.ServerID = guid;
            this.Name = name;
            this.LanguageCode = languageCode;
            this.LocalizedName = localizedName;
            this.LegacyName = legacyName;
        }

        /// <summary>
        /// Without a legacy name, the plain name is used for LegacyName.
        /// </summary>
        public Language(Guid guid, string name, string languageCode, string localizedName)
            : this(guid, name, languageCode, localizedName, name)
        {
        }

        public CultureInfo GetCulture()
        {
            // Built once. Later changes to the current culture do not reach the cached instance.
            if (this.culture == null)
            {
                var dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
                var numberFormat = CultureInfo.CurrentCulture.NumberFormat;

                // Example: code "de-DE" under an en-US current culture yields German language data
                // with en-US date and number formatting. An unknown code makes the constructor
                // throw, and nothing is cached, so the next call tries again.
                this.culture = new CultureInfo(this.LanguageCode) { DateTimeFormat = dateTimeFormat, NumberFormat = numberFormat };
            }
                
            return this.culture;
        }
    }
}
