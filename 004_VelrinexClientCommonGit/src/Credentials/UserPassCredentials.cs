/*
 * Holds a username and password as credentials; GitRepositoryFactory passes them unchanged to each
 * repository operation.
 */
namespace Velrinex.Client.Common.Git.Credentials
{
    public class UserPassCredentials : CredentialsBase
    {
        /// <summary>
        /// Both fields stay null until their setters run.
        /// </summary>
        private string _username;
        private string _password;

        public virtual string Username
        {
            get => _username;
            set => _username = value;
        }

        public virtual string Password
        {
            get => _password;
            set => _password = value;
        }
    }
}
