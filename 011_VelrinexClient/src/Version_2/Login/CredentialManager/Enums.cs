/*
 * Enumerates save-dialog modes and the choices for whether login credentials get stored.
 */
namespace Velrinex.Client.Version_2.Login.CredentialManager
{
    public enum SaveLoginDialogMode
    {
        Save,
        Overwrite,
    }

    public enum DontSaveCredentials
    {
        Save,
        DontSave,
        DontSaveForUser,
        TurnOffPasswordManager
    }
}
