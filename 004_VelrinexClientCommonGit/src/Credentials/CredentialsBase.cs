/*
 * Empty abstract base type that credential classes such as UserPassCredentials derive from.
 */
namespace Velrinex.Client.Common.Git.Credentials
{
    public abstract class CredentialsBase {}
}
