using System.Security;

namespace Velrinex.Client.Version_2.Login
{
    /// <summary>
    /// Sign-in details: the chosen method, the user name and a password held as SecureString. The
    /// setters store values unchecked, so any of them may be null.
    /// </summary>
    public class AuthInfo
    {
        private AuthMode _authMode;
        private string _username;
        private SecureString _password;

        public AuthInfo()
        {
        }

        /// <summary>
        /// Built from the login form: the key of the chosen sign-in method (see AuthModeWrapper)
        /// and the typed password. Windows AD sign-in takes the Windows account; every other
        /// method signs in with the user name and password.
        /// </summary>
        public AuthInfo(string userName, string authModeKey, string password)
        {
            _username = userName;
            _authMode = authModeKey == AuthModeWrapper.AuthModeAdWindows
                ? AuthMode.WindowsAuthentication
                : AuthMode.UserNameAndPassword;
            _password = new SecureString();
            foreach (char c in password ?? string.Empty)
            {
                _password.AppendChar(c);
            }
            _password.MakeReadOnly();
        }

        public AuthMode AuthMode
        {
            get { return _authMode; }
            set
            {
                _authMode = value;
            }
        }

        public string UserName
        {
            get { return _username; }
            set
            {
                _username = value;
            }
        }

        public SecureString Password
        {
            get { return _password; }
            set
            {
                _password = value;
            }
        }
    }
}
