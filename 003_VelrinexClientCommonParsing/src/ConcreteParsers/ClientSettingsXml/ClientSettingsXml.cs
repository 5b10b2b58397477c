/*
 * Loads a client settings XML file into RootXml and binds each top-level value to an
 * XElementProperty over that root. The values are auto login, authentication type, company client,
 * the selected entry, the password manager flag, the list of connection settings and the list of
 * password manager exceptions. The public properties only read and write through these wrappers.
 * If the file cannot be loaded, the error is logged and an empty ClientSettings element becomes
 * the root. Construction still finishes, so every property works against that empty document.
 */
using System;
using System.Xml.Linq;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml
{
    public class ClientSettingsXml : XElementContainerBase
    {
        #region Fields

        private readonly XElementProperty<XElementList<SettingXml>> _clientSettingsProperty;
        private readonly XElementProperty<string> _selectedProperty;
        private readonly XElementProperty<bool> _usePasswordManagerProperty;
        private readonly XElementProperty<XElementList<PasswordManagerException>> _passwordManagerExceptionsProperty;
        private readonly XElementProperty<bool> _autoLoginProperty;
        private readonly XElementProperty<string> _authenticationTypeProperty;
        private readonly XElementProperty<string> _companyClientProperty;

        #endregion

        #region Constructor

        public ClientSettingsXml(string clientSettingsFilePath)
        {
            ClientSettingsFilePath = clientSettingsFilePath;

            try
            {
                // XElement.Load throws for a missing or unreadable file and for malformed XML. All
                // of these end in the catch below.
                RootXml = XElement.Load(ClientSettingsFilePath);
            }
            catch (Exception e)
            {
                Log.Error(this, $@"Could not load xml-file at: {ClientSettingsFilePath}", e);
                // The wrappers below must always get a non-null root, so a failed load falls back
                // to an empty element instead of leaving RootXml unset.
                RootXml = XElement.Parse(@"<ClientSettings />");
            }


            // The bool wrappers pass false both to the converter and as an extra argument. The
            // string wrappers use an empty-string default.
            _autoLoginProperty = new XElementProperty<bool>(RootXml, @"AutoLogin", DefaultConverters.ConvertBoolSafe(false), false);
            _authenticationTypeProperty= new XElementProperty<string>(RootXml, "AuthenticationType", DefaultConverters.ConvertStringSafe(""));
            _companyClientProperty = new XElementProperty<string>(RootXml, @"CompanyClient", DefaultConverters.ConvertStringSafe(""));
            _selectedProperty = new XElementProperty<string>(RootXml, @"Selected", DefaultConverters.ConvertStringSafe(""));
            // Only the two list wrappers set CreatePropertyWrapperIfNotExists; the scalar wrappers
            // do not.
            _clientSettingsProperty =
                new XElementProperty<XElementList<SettingXml>>(RootXml, @"ClientSettings", XElementConverters.GetListOfChildren<SettingXml>())
                { CreatePropertyWrapperIfNotExists = true };
            _usePasswordManagerProperty =
                new XElementProperty<bool>(RootXml, @"UsePasswordManager", DefaultConverters.ConvertBoolSafe(false), false);
            _passwordManagerExceptionsProperty =
                new XElementProperty<XElementList<PasswordManagerException>>(RootXml, @"PasswordManagerExceptions", XElementConverters.GetListOfChildren<PasswordManagerException>())
                { CreatePropertyWrapperIfNotExists = true };
        }

        #endregion

        #region Properties

        /// <summary>
        /// This keeps the path exactly as passed in, even when loading it failed and the empty
        /// fallback root is in use.
        /// </summary>
        public string ClientSettingsFilePath { get; private set; }

        public XElementList<SettingXml> ClientSettings
        {
            get => _clientSettingsProperty.Value;
            set => _clientSettingsProperty.Value = value;
        }

        public string Selected
        {
            get => _selectedProperty.Value;
            set => _selectedProperty.Value = value;
        }

        public bool UsePasswordManager
        {
            get => _usePasswordManagerProperty.Value;
            set => _usePasswordManagerProperty.Value = value;
        }

        public XElementList<PasswordManagerException> PasswordManagerExceptions
        {
            get => _passwordManagerExceptionsProperty.Value;
            set => _passwordManagerExceptionsProperty.Value = value;
        }

        public bool AutoLogin
        {
            get => _autoLoginProperty.Value;
            set => _autoLoginProperty.Value = value;
        }
        public string AuthenticationType
        {
            get => _authenticationTypeProperty.Value;
            set => _authenticationTypeProperty.Value = value;
        }

        #endregion
    }
}
