using System.DirectoryServices.AccountManagement;
using System.Text.RegularExpressions;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings
{
    public abstract class ActiveDirectoryFunctions
    {
        /// <summary>
        /// Checks, whether the context of the currently logged in user represents an Active Directory user account 
        /// and not a local computer-based account.
        /// </summary>
        /// <returns>Returns true, if the computer account for the logged in user is Domain-Joined or if it couldn't connect to the Domain Controller, otherwise false.</returns>
        public static bool IsLoggedInWindowsUserFromADomain()
        {
            try
            {
                var up = UserPrincipal.Current;
                return up.ContextType == ContextType.Domain || up.ContextType == ContextType.ApplicationDirectory;
            }
            catch (PrincipalServerDownException)
            {
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The lazy first group splits at the first backslash only, so "CORP\a\b" gives domain
        /// "CORP" and user "a\b". A leading backslash yields an empty domain.
        /// </summary>
        static Regex regexDomainWithBackslashFormat = new Regex(@"(.*?)\\(.*)");

        public static void DissectADUserName(string userName, out string domain, out string userNameWithoutDomain)
        {
            var match = regexDomainWithBackslashFormat.Match(userName);
            // Names without any backslash, such as "user@corp", do not match and throw.
            if (match.Success)
            {
                domain = match.Groups[1].ToString();
                userNameWithoutDomain = match.Groups[2].ToString();
            }
            else
            {
                throw new System.Exception("Could not dissect the specified AD user name into domain and user name, because it is not formatted as {DOAMIN}\\{USERNAME}");
            }
        }
    }
}
