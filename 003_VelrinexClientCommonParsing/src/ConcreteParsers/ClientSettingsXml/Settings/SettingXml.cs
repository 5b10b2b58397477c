/*
 * Wraps one Setting element that describes a connection entry: server, port, database, username,
 * password, language code, authentication type, company client and a name. Every value except the
 * password is read and written through an XElementProperty bound to the element. The password goes
 * to the element only while PersistPassword is true; otherwise it lives in a private field.
 * Toggling PersistPassword therefore changes which store Password reads, and it does not copy
 * values between the two.
 */
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings
{
    public class SettingXml : XElementContainerBase
    {
        #region Fields

        private readonly XElementProperty<string> _serverProperty;
        private readonly XElementProperty<string> _databaseProperty;
        private readonly XElementProperty<string> _usernameProperty;
        private readonly XElementProperty<string> _passwordProperty;
        /// <summary>
        /// This in-memory password is used only while PersistPassword is false. It stays null until
        /// it is assigned in that mode.
        /// </summary>
        private string _password;
        private bool _persistPassword;
        private readonly XElementProperty<string> _languageCodeProperty;
        private readonly XElementProperty<int> _portProperty;
        private readonly XElementProperty<string> _settingsNameProperty;
        private readonly XElementProperty<string> _authenticationTypeProperty;
        private readonly XElementProperty<string> _companyClientProperty;

        #endregion

        #region Constructor

        public SettingXml(XElement rootXml)
            : base(rootXml)
        {
            // Persistence starts on, so a fresh instance reads and writes the Password element
            // until a caller turns it off.
            _persistPassword = true;
            // Only the name wrapper sets SearchValueInAttributes. The other wrappers are created
            // without it.
            _settingsNameProperty = new XElementProperty<string>(RootXml, @"name", DefaultConverters.ConvertStringSafe(""))
            { SearchValueInAttributes = true };
            _serverProperty = new XElementProperty<string>(RootXml, @"Server", DefaultConverters.ConvertStringSafe(""));
            _databaseProperty = new XElementProperty<string>(RootXml, @"Database", DefaultConverters.ConvertStringSafe(""));
            _usernameProperty = new XElementProperty<string>(RootXml, @"Username", DefaultConverters.ConvertStringSafe(""));
            _passwordProperty = new XElementProperty<string>(RootXml, @"Password", DefaultConverters.ConvertStringSafe(""));
            _languageCodeProperty = new XElementProperty<string>(RootXml, @"LanguageCode", DefaultConverters.ConvertStringSafe(""));
            // Port is the only numeric value. It uses an int converter with 0 as its default.
            _portProperty = new XElementProperty<int>(RootXml, @"Port", DefaultConverters.ConvertIntSafe(0), 0);
            _authenticationTypeProperty = new XElementProperty<string>(RootXml, @"AuthenticationType", DefaultConverters.ConvertStringSafe(""));
            _companyClientProperty = new XElementProperty<string>(RootXml, @"CompanyClient", DefaultConverters.ConvertStringSafe(""));
        }

        #endregion

        #region Properties

        public static class C
        {
            public const string RootXmlTagName = @"Setting";
        }
        public string Server
        {
            get => _serverProperty.Value;
            set => _serverProperty.Value = value;
        }
        public string Database
        {
            get => _databaseProperty.Value;
            set => _databaseProperty.Value = value;
        }
        public string Username
        {
            get => _usernameProperty.Value;
            set => _usernameProperty.Value = value;
        }

        /// <summary>
        /// This flag is a plain field and is never written into the XML.
        /// </summary>
        public bool PersistPassword
        {
            get => _persistPassword;
            set => _persistPassword = value;
        }
        public string Password
        {
            // For example, storing "x" while PersistPassword is true and then setting it to false
            // makes Password return _password (null if never set), while the element still holds
            // "x".
            get => PersistPassword ? _passwordProperty.Value : _password;
            set
            {
                // While persistence is off, the element's Password value stays unchanged, so
                // whatever was persisted earlier remains in the XML.
                if (PersistPassword)
                    _passwordProperty.Value = value;
                else _password = value;
            }
        }

        public string LanguageCode
        {
            get => _languageCodeProperty.Value;
            set => _languageCodeProperty.Value = value;
        }

        public int Port
        {
            get => _portProperty.Value;
            set => _portProperty.Value = value;
        }

        public string SettingsName
        {
            get => _settingsNameProperty.Value;
            set => _settingsNameProperty.Value = value;
        }

        public string AuthenticationType
        {
            get => _authenticationTypeProperty.Value;
            set => _authenticationTypeProperty.Value = value;
        }

        public string CompanyClient
        {
            get => _companyClientProperty.Value;
            set => _companyClientProperty.Value = value;
        }
        #endregion
    }
}
