/*
 * Factory methods that build a SettingXml on a new Setting element and fill it through an object
 * initializer. When no language is given, they use German's language code from LanguageHelper.
 */
using System.Xml.Linq;
using Velrinex.Client.Common.Utils.Types;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings
{
    public abstract class SettingXmlHelpers
    {
        /// <summary>
        /// This is read once when the type is initialized. Both factories use it as the language
        /// fallback.
        /// </summary>
        private static string _langaugeCode = LanguageHelper.German.LanguageCode;

        public static SettingXml CreateDefaultInstance()
        {
            // The initializer runs after the constructor, so PersistPassword is already true and
            // the empty password is written to the element. The defaults are localhost, port 8888,
            // name "default" and authentication type "required".
            return new SettingXml(new XElement(@"Setting"))
            {
                LanguageCode = _langaugeCode,
                Password = string.Empty,
                Port = 8888,
                Server = @"localhost",
                SettingsName = "default",
                Username = string.Empty,
                AuthenticationType = "required",
                CompanyClient = string.Empty
            };
        }

        public static SettingXml CreateInstance(string server, int port, string username, string password = @"", string langCode = null, string settingsName = "default", string authenticationType = "", string companyClient = "")
        {
            // Only null falls back to the stored language code; an empty string is kept as given.
            if (langCode == null)
                langCode = _langaugeCode;

            return new SettingXml(new XElement(@"Setting"))
            {
                LanguageCode = langCode,
                Password = password,
                Port = port,
                Server = server,
                SettingsName = settingsName,
                Username = username,
                AuthenticationType = authenticationType,
                CompanyClient = companyClient
            };
        }
    }
}
