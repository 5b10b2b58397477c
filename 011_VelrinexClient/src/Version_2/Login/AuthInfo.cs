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
