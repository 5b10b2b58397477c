/*
 * View model for an info box that shows client, server and user details as ready-made text lines
 * and runs an update check. Plain string properties are stored as given, and the Displayed*
 * getters rebuild their text from them on every read. CheckForUpdates moves CheckUpdateState
 * through an in-progress state to a result state, or to an error state. On failure it keeps the
 * exception for ShowErrorDetailsCommand to log later. UpdateCommand hands off to
 * UpdateHelper.RunUpdater, and only CheckUpdateState raises change notifications.
 */
using System;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using DevExpress.Mvvm;

namespace Velrinex.Client.Windows.Controls.Version_2.InfoBox
{
    /// <summary>
    /// Logische Interaktion für InfoBoxView.xaml
    /// </summary>
    public class InfoBoxViewModel : ViewModelBase
    {
        #region Constructor

        /// <summary>
        /// Both commands are created once here and bound to private handlers; their setters can
        /// replace them later, but nothing raises a notification when that happens.
        /// </summary>
        public InfoBoxViewModel()
        {
            UpdateCommand = new RelayCommand(StartUpdater);
            ShowErrorDetailsCommand = new RelayCommand(ShowErrorDetails);
        }
        #endregion

        #region Private members

        /// <summary>
        /// Logs whatever CheckForUpdates last stored; the value is never cleared, so repeated
        /// invocations log the same exception again, and nothing is logged when Log() returns null.
        /// </summary>
        private void ShowErrorDetails()
        {
            this.Log()?.Error(this.UpdateCheckException);
        }

        private void StartUpdater()
        {
            UpdateHelper.RunUpdater();
        }
        #endregion

        #region ViewModel Properties

        /// <summary>
        /// None of these plain setters raises PropertyChanged, so a bound view does not see changes
        /// made after it has read the values.
        /// </summary>
        public string ClientVersion
        {
            get => this.clientVersion;
            set => this.clientVersion = value;
        }

        public string ServerUrl
        {
            get => this.serverUrl;
            set => this.serverUrl = value;
        }

        public string Port
        {
            get => this.port;
            set => this.port = value;
        }

        public string Assemblies
        {
            get => this.assemblies;
            set => this.assemblies = value;
        }

        public string ServerVersion
        {
            get => this.serverVersion;
            set => this.serverVersion = value;
        }

        public string ServerPluginVersions
        {
            get => this.serverPluginVersions;
            set => this.serverPluginVersions = value;
        }

        public string UserName
        {
            get => this.userName;
            set => this.userName = value;
        }

        public string FirstName
        {
            get => this.firstName;
            set => this.firstName = value;
        }

        public string LastName
        {
            get => this.lastName;
            set => this.lastName = value;
        }

        /// <summary>
        /// String concatenation treats a null ClientVersion as empty, giving just "Client Version:
        /// ".
        /// </summary>
        public string DisplayedClientVersion => "Client Version: " + ClientVersion; 

        public string DisplayedServerUrl => "URL for LK-Connection: " + ServerUrl;
        public string DisplayedPort => "Port for LK-Connection: " + Port;

        /// <summary>
        /// Returns empty for a null or empty ServerVersion, which leaves a blank line at its place
        /// in DisplayedAboutInfo.
        /// </summary>
        public string DisplayedServerVersion
        {
            get
            {
                if (string.IsNullOrEmpty(ServerVersion)) return string.Empty;

                return $"Server Version: {ServerVersion}";
            }
        }

        /// <summary>
        /// Starts with its own newline, so ServerPluginVersions "A: 1" yields newline, "Plugin
        /// Versions:", newline, "A: 1", separated from the server line by a blank line.
        /// </summary>
        public string DisplayedServerPluginVersions
        {
            get
            {
                if (string.IsNullOrEmpty(ServerPluginVersions)) return string.Empty;
                var newLine = Environment.NewLine;
                return $"{newLine}Plugin Versions:{newLine}{ServerPluginVersions}";
            }
        }

        /// <summary>
        /// Only UserName is checked; with UserName "jd" and both names null the result is
        /// "Angemeldeter Benutzer:   (jd)", with three spaces before the parenthesis.
        /// </summary>
        public string DisplayedUserInfo
        {
            get
            {
                if (string.IsNullOrEmpty(UserName)) return string.Empty;
                return $"Angemeldeter Benutzer:" + $" {FirstName} {LastName} ({UserName})";
            }
        }

        /// <summary>
        /// Joins the five lines with newlines even when some are empty; user info is not part of
        /// this text.
        /// </summary>
        public string DisplayedAboutInfo
        {
            get
            {
                var newLine = Environment.NewLine;
                return $"{DisplayedClientVersion}{newLine}{DisplayedServerUrl}{newLine}{DisplayedPort}{newLine}{DisplayedServerVersion}{newLine}{DisplayedServerPluginVersions}";
            }
        }

        /// <summary>
        /// The equality guard skips the notification when the state is unchanged, so repeated
        /// assignments of the same value stay silent.
        /// </summary>
        public CheckUpdateUIState CheckUpdateState
        {
            get => this.checkUpdateState;
            set
            {
                if (this.checkUpdateState == value) return;
                this.checkUpdateState = value;
                this.RaisePropertyChanged(nameof(CheckUpdateState));
            }
        }

        public RelayCommand UpdateCommand
        {
            get => this.updateCommand;
            set => this.updateCommand = value;
        }

        public RelayCommand ShowErrorDetailsCommand
        {
            get => this.showErrorDetailsCommand;
            set => this.showErrorDetailsCommand = value;
        }

        public Exception UpdateCheckException
        {
            get => this.updateCheckException;
            set => this.updateCheckException = value;
        }

        #endregion

        #region ViewModel Members
        /// <summary>
        /// A result that matches none of the three cases leaves the state at UpdateCheckInProgress.
        /// </summary>
        public async Task CheckForUpdates()
        {
            try
            {
                // Set before the await so that bound controls show the in-progress state while
                // UpdateHelper is working.
                CheckUpdateState = CheckUpdateUIState.UpdateCheckInProgress;
                var updateCheckResult = await UpdateHelper.CheckForUpdates();
                switch (updateCheckResult)
                {
                    case UpdateHelper.UpdateCheckResult.UpdatesAvailable:
                        CheckUpdateState = CheckUpdateUIState.ClientIsOutdated;
                        break;
                    case UpdateHelper.UpdateCheckResult.UpdaterNotFound:
                        CheckUpdateState = CheckUpdateUIState.UpdaterNotFound;
                        break;
                    case UpdateHelper.UpdateCheckResult.NoUpdatesAvailable:
                        CheckUpdateState = CheckUpdateUIState.ClientIsUpToDate;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Also reached if a PropertyChanged handler throws while the state is being set
                // above.
                this.Log()?.Error("Update check failed.", ex);
                // Stored before the state changes, so anything reacting to ErrorDuringUpdateCheck
                // can already read the exception.
                this.UpdateCheckException = ex;
                CheckUpdateState = CheckUpdateUIState.ErrorDuringUpdateCheck;
            }
        }
        #endregion

        #region Private/Internal Members
        private string clientVersion;

        private string serverUrl;

        private string port;

        private string assemblies;

        private string serverVersion;

        private string serverPluginVersions;

        private string userName;

        private string firstName;

        private string lastName;

        /// <summary>
        /// Holds the enum's default value until the first assignment from CheckForUpdates.
        /// </summary>
        private CheckUpdateUIState checkUpdateState;

        private RelayCommand updateCommand;

        private RelayCommand showErrorDetailsCommand;

        private Exception updateCheckException;

        #endregion

        /// <summary>
        /// The product and licence lines and the signed-in login that the window buttons' info
        /// button sets; like the values above they are read once.
        /// </summary>
        public string ProductName { get; set; }

        public string LicenseNumber { get; set; }

        public string Licensee { get; set; }

        public string LicenseModel { get; set; }

        /// <summary>
        /// One line per licensed item ("name: version").
        /// </summary>
        public string LicenseInformations { get; set; }

        public string UserLogin { get; set; }
    }
}
