/*
 * Pairs a sign-in method key with a display name and an AuthMode value. The three static keys hold
 * their own field names, and AuthInfo maps only the AuthModeAdWindows key to Windows
 * authentication.
 */
namespace Velrinex.Client.Version_2.Login
{
    public class AuthModeWrapper
    {
        /// <summary>
        /// Each key equals its field's name through nameof, so AuthModeVelrinex is the string
        /// "AuthModeVelrinex".
        /// </summary>
        public static readonly string AuthModeVelrinex = nameof(AuthModeVelrinex);
        public static readonly string AuthModeAdUsername = nameof(AuthModeAdUsername);
        public static readonly string AuthModeAdWindows = nameof(AuthModeAdWindows);

        private readonly string _key;
        private readonly string _displayName;
        private readonly AuthMode _authMode;

        public string Key => _key;

        public string DisplayName => _displayName;

        public AuthMode AuthMode => _authMode;

        public AuthModeWrapper(string key, string displayName, AuthMode authMode)
        {
            _key = key;
            _displayName = displayName;
            _authMode = authMode;
        }

        public override string ToString()
        {
            return _displayName;
        }
    }
}
