/*
 * States an update check display can show, from a check in progress to error and missing-updater
 * outcomes.
 */
namespace Velrinex.Client.Windows.Controls.Version_2.InfoBox
{
    public enum CheckUpdateUIState
    {
        UpdateCheckInProgress,
        ClientIsUpToDate,
        ClientIsOutdated,
        ErrorDuringUpdateCheck,
        UpdaterNotFound,
    }
}
