/*
 * Names the two sign-in methods: Windows authentication, or a user name with a password.
 */
namespace Velrinex.Client.Version_2.Login
{
    public enum AuthMode
    {
        WindowsAuthentication,
        UserNameAndPassword
    }
}
