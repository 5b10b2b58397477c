/*
 * LoginInfo holds the settings for one saved login: server address, port, user, database, password
 * as a SecureString, language, authentication type, company client and terminal name. Its
 * displayed name falls back to a default built from address, port and user whenever no name has
 * been set. Equality and the hash code both use the raw stored name, address, port and user.
 * Because all of these are settable, an instance's hash code changes whenever one of them is
 * assigned.
 */
namespace Velrinex.Client.Common.Login
{
    using System;
    using System.Security;
    using System.Text.RegularExpressions;

    public class LoginInfo : IEquatable<LoginInfo>
    {
        private string _loginInfoDisplayedName;
        private string _serverAddress;
        private int _port;
        private string _username;
        private string _database;
        private SecureString _password;
        private string _languageCode;
        private string _authenticationType;
        private string _companyClient;
        private string _terminalName;

        public virtual string LoginInfoDisplayedName
        {
            get
            {
                // The default is returned without being stored, so later changes to address, port
                // or user still change the name.
                if (!this.HasUserSpecifiedDisplayedName)
                {
                    return this.GetDefaultDisplayedName();
                }
                return this._loginInfoDisplayedName;
            }
            set
            {
                // Assigning null or an empty string makes the getter fall back to the default name
                // again.
                this._loginInfoDisplayedName = value;
            }
        }

        /// <summary>
        /// Joins address, port and user with colons, then removes every match of the pattern. For
        /// example, address "srv", port 1234 and user "admin" give "srv:1234:admin" before removal.
        /// A null address or user becomes an empty segment, so a fresh instance starts from ":0:".
        /// </summary>
        public string GetDefaultDisplayedName()
        {
            string displayedName = $"{this.ServerAddress}:{this.Port}:{this.Username}";
            return new Regex("REGEX_PATTERN").Replace(displayedName, string.Empty);
        }

        public virtual bool HasUserSpecifiedDisplayedName
        {
            // Only null and the empty string count as unset, so a name of only spaces counts as
            // user specified.
            get { return !(this._loginInfoDisplayedName == null || this._loginInfoDisplayedName == String.Empty); }
        }

        public virtual string ServerAddress
        {
            get
            {
                return this._serverAddress;
            }
            set
            {
                this._serverAddress = value;
            }
        }

        public virtual int Port
        {
            get
            {
                return this._port;
            }
            set
            {
                this._port = value;
            }
        }

        public virtual string Username
        {
            get
            {
                return this._username;
            }
            set
            {
                this._username = value;
            }
        }

        public virtual string Database
        {
            get
            {
                return this._database;
            }
            set
            {
                this._database = value;
            }
        }

        public virtual SecureString Password
        {
            get
            {
                return this._password;
            }
            set
            {
                this._password = value;
            }
        }

        public virtual string LanguageCode
        {
            get
            {
                return this._languageCode;
            }
            set
            {
                this._languageCode = value;
            }
        }

        public virtual string AuthenticationType
        {
            get
            {
                return this._authenticationType;
            }
            set
            {
                this._authenticationType = value;
            }
        }

        public virtual string CompanyClient
        {
            get
            {
                return this._companyClient;
            }
            set
            {
                this._companyClient = value;
            }
        }

        public virtual string TerminalName
        {
            get
            {
                return this._terminalName;
            }
            set
            {
                this._terminalName = value;
            }
        }

        public override string ToString()
        {
            // Returns the default name when none was set, so list displays always get text.
            return this.LoginInfoDisplayedName;
        }

        public bool Equals(LoginInfo other)
        {
            // Delegates to the object overload so the null and exact-type checks apply to typed
            // calls too.
            return this.Equals((object)other);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (this == obj) return true;
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance even when all compared fields match.
            if (obj.GetType() != GetType()) return false;
            LoginInfo other = (LoginInfo)obj;
            // This compares the raw field, not the property, so an entry without a set name differs
            // from one whose name was set to the default text. Database, password, language,
            // authentication type and company are not compared.
            return this._loginInfoDisplayedName == other._loginInfoDisplayedName
                && this.ServerAddress == other.ServerAddress
                && this.Port == other.Port
                && this.Username == other.Username;
        }

        public override int GetHashCode()
        {
            // XORs the hashes of the same four values Equals compares, so equal instances hash
            // alike. A null string adds 0, and port 0 also hashes to 0.
            return (this._loginInfoDisplayedName != null ? this._loginInfoDisplayedName.GetHashCode() : 0) ^ (this.ServerAddress != null ? this.ServerAddress.GetHashCode() : 0) ^ this.Port.GetHashCode() ^ (this.Username != null ? this.Username.GetHashCode() : 0);
        }
    }
}
