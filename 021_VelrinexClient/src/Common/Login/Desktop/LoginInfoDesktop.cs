using System.Security;
using System.Security.Cryptography;
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings;
using Velrinex.Client.Common.Utility;

namespace Velrinex.Client.Common.Login.Desktop
{
    /// <summary>
    /// A saved login entry of the client settings file. Its values are read from and written
    /// through to its Setting element (<see cref="Xml"/>); the password is kept there protected
    /// for the current user.
    /// </summary>
    public class LoginInfoDesktop : LoginInfo
    {
        public LoginInfoDesktop(SettingXml xml)
        {
            // The base properties are set directly, so the overridden setters do not write each
            // value back into the element being read.
            Xml = xml;
            base.ServerAddress = xml.Server;
            base.Port = xml.Port;
            base.Username = xml.Username;
            base.Database = xml.Database;
            base.LanguageCode = xml.LanguageCode;
            base.AuthenticationType = xml.AuthenticationType;
            base.CompanyClient = xml.CompanyClient;
            base.LoginInfoDisplayedName = xml.SettingsName;
            // A missing or empty stored password leaves Password unset.
            if (!string.IsNullOrEmpty(xml.Password))
            {
                var password = new SecureString();
                // With CurrentUser scope, only the Windows user who protected the text can
                // unprotect it.
                foreach (var c in SecurityExtensions.Unprotect(xml.Password, null, DataProtectionScope.CurrentUser))
                {
                    password.AppendChar(c);
                }
                base.Password = password;
            }
        }

        public LoginInfoDesktop(LoginInfo loginInfo)
            : this(new SettingXml(new XElement(SettingXml.C.RootXmlTagName)))
        {
            ServerAddress = loginInfo.ServerAddress;
            Port = loginInfo.Port;
            Username = loginInfo.Username;
            Database = loginInfo.Database;
            LanguageCode = loginInfo.LanguageCode;
            AuthenticationType = loginInfo.AuthenticationType;
            CompanyClient = loginInfo.CompanyClient;
            TerminalName = loginInfo.TerminalName;
            LoginInfoDisplayedName = loginInfo.LoginInfoDisplayedName;
        }

        public SettingXml Xml { get; }

        public override string LoginInfoDisplayedName
        {
            get => base.LoginInfoDisplayedName;
            set { base.LoginInfoDisplayedName = value; Xml.SettingsName = value; }
        }

        public override string ServerAddress
        {
            get => base.ServerAddress;
            set { base.ServerAddress = value; Xml.Server = value; }
        }

        public override int Port
        {
            get => base.Port;
            set { base.Port = value; Xml.Port = value; }
        }

        public override string Username
        {
            get => base.Username;
            set { base.Username = value; Xml.Username = value; }
        }

        public override string Database
        {
            get => base.Database;
            set { base.Database = value; Xml.Database = value; }
        }

        public override string LanguageCode
        {
            get => base.LanguageCode;
            set { base.LanguageCode = value; Xml.LanguageCode = value; }
        }

        public override string AuthenticationType
        {
            get => base.AuthenticationType;
            set { base.AuthenticationType = value; Xml.AuthenticationType = value; }
        }

        public override string CompanyClient
        {
            get => base.CompanyClient;
            set { base.CompanyClient = value; Xml.CompanyClient = value; }
        }

        /// <summary>
        /// Keeps the password and writes it protected into the Setting element (into the file only
        /// while <see cref="SettingXml.PersistPassword"/> is set).
        /// </summary>
        public void ParsePassword(SecureString password)
        {
            Password = password;
            // Null stores an empty string, which the constructor treats as no password when the
            // entry is loaded again.
            Xml.Password = password == null
                ? string.Empty
                : SecurityExtensions.Protect(SecurityExtensions.SecureStringToString(password), null, DataProtectionScope.CurrentUser);
        }

        /// <summary>
        /// A working copy on its own copy of the Setting element.
        /// </summary>
        public LoginInfoDesktop CopyFromLoginInfo()
        {
            // new XElement(...) makes a deep copy, so edits on the copy leave this entry's element
            // unchanged. PersistPassword is passed on explicitly.
            var copy = new LoginInfoDesktop(new SettingXml(new XElement(Xml.RootXml)) { PersistPassword = Xml.PersistPassword });
            // This assigns the password without ParsePassword, because the protected text already
            // came along with the copied element.
            copy.Password = Password;
            copy.TerminalName = TerminalName;
            return copy;
        }
    }
}
