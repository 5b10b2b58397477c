namespace Velrinex.Client.Properties
{
    /// <summary>
    /// The texts of the program's start, login and windows (Resources.resx beside this file).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The manager is created on first access and kept for the rest of the process.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // This check takes no lock, so two threads may each create a manager on first use.
                // Both read the same resources, so whichever one is kept gives the same texts.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the namespace and file name of the embedded
                    // Resources.resx. If either is renamed, the lookups below fail with
                    // MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("Velrinex.Client.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Null means each lookup uses the calling thread's current UI culture. Setting this
        /// switches every text below for all later reads.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property looks the text up again on every read, so a change of Culture takes effect
        /// at the next read. A key missing from the resource file yields null rather than an
        /// exception. The key string must stay spelt exactly as in the .resx, because it is not
        /// checked when the code compiles.
        /// </summary>
        internal static string AuthModeActiveDirectory => ResourceManager.GetString("AuthModeActiveDirectory", Culture);
        internal static string AuthModeAdfs => ResourceManager.GetString("AuthModeAdfs", Culture);
        internal static string AuthModeVelrinex => ResourceManager.GetString("AuthModeVelrinex", Culture);
        internal static string BusinessIntelligenceTitle => ResourceManager.GetString("BusinessIntelligenceTitle", Culture);
        internal static string ChangeClientQuestion => ResourceManager.GetString("ChangeClientQuestion", Culture);
        internal static string CopyDocumentSettingsError => ResourceManager.GetString("CopyDocumentSettingsError", Culture);
        internal static string CopyDocumentSettingsFinished => ResourceManager.GetString("CopyDocumentSettingsFinished", Culture);
        internal static string CopyDocumentSettingsProgress => ResourceManager.GetString("CopyDocumentSettingsProgress", Culture);
        internal static string CopyDocumentSettingsTitle => ResourceManager.GetString("CopyDocumentSettingsTitle", Culture);
        internal static string QuestionCloseOpenTabs => ResourceManager.GetString("QuestionCloseOpenTabs", Culture);
        internal static string Exception => ResourceManager.GetString("Exception", Culture);
        internal static string DefaultServerName => ResourceManager.GetString("DefaultServerName", Culture);
        internal static string DesktopCaptionDashboard => ResourceManager.GetString("DesktopCaptionDashboard", Culture);
        internal static string DesktopCaptionMenu => ResourceManager.GetString("DesktopCaptionMenu", Culture);
        internal static string ErrorAlreadyLoggedInAsSelectedUser => ResourceManager.GetString("ErrorAlreadyLoggedInAsSelectedUser", Culture);
        internal static string ErrorCouldNotConnectInvalidPassword => ResourceManager.GetString("ErrorCouldNotConnectInvalidPassword", Culture);
        internal static string ErrorDomainUsernameRequired => ResourceManager.GetString("ErrorDomainUsernameRequired", Culture);
        internal static string ErrorUsernameWithoutDomainRequired => ResourceManager.GetString("ErrorUsernameWithoutDomainRequired", Culture);
        internal static string Login => ResourceManager.GetString("Login", Culture);
        internal static string Login2 => ResourceManager.GetString("Login2", Culture);
        internal static string MenuBusinessIntelligence => ResourceManager.GetString("MenuBusinessIntelligence", Culture);
        internal static string MenuCopyDocumentSettings => ResourceManager.GetString("MenuCopyDocumentSettings", Culture);
        internal static string MenuCreatePurchaseOrder => ResourceManager.GetString("MenuCreatePurchaseOrder", Culture);
        internal static string MenuCreateRequirementRecord => ResourceManager.GetString("MenuCreateRequirementRecord", Culture);
        internal static string MenuSetForPurchaseOrder => ResourceManager.GetString("MenuSetForPurchaseOrder", Culture);
        internal static string MenuSetSupplier => ResourceManager.GetString("MenuSetSupplier", Culture);
        internal static string MenuShowSelectionInfo => ResourceManager.GetString("MenuShowSelectionInfo", Culture);
        internal static string MenuShowWorkflow => ResourceManager.GetString("MenuShowWorkflow", Culture);
        internal static string MenuSynchronization => ResourceManager.GetString("MenuSynchronization", Culture);
        internal static string MenuUserSettings => ResourceManager.GetString("MenuUserSettings", Culture);
        internal static string NoResult => ResourceManager.GetString("NoResult", Culture);
        internal static string PluginLoadErrorMessage => ResourceManager.GetString("PluginLoadErrorMessage", Culture);
        internal static string PluginVersionText => ResourceManager.GetString("PluginVersionText", Culture);
        internal static string ResultMessage => ResourceManager.GetString("ResultMessage", Culture);
        internal static string ServerFunctionFailed => ResourceManager.GetString("ServerFunctionFailed", Culture);
        internal static string LoadError => ResourceManager.GetString("LoadError", Culture);
        internal static string ServerError => ResourceManager.GetString("ServerError", Culture);
        internal static string ServerFunctionSucceeded => ResourceManager.GetString("ServerFunctionSucceeded", Culture);
        internal static string ServerRestarted => ResourceManager.GetString("ServerRestarted", Culture);
        internal static string ShowWorkflowTitle => ResourceManager.GetString("ShowWorkflowTitle", Culture);
        internal static string SynchronizationFinished => ResourceManager.GetString("SynchronizationFinished", Culture);
        internal static string SynchronizationProgress => ResourceManager.GetString("SynchronizationProgress", Culture);
        internal static string SynchronizationStarted => ResourceManager.GetString("SynchronizationStarted", Culture);
        internal static string SynchronizationTitle => ResourceManager.GetString("SynchronizationTitle", Culture);
        internal static string SynchronizeBackFinished => ResourceManager.GetString("SynchronizeBackFinished", Culture);
        internal static string SynchronizeBackProgress => ResourceManager.GetString("SynchronizeBackProgress", Culture);
        internal static string SynchronizeBackRowMissing => ResourceManager.GetString("SynchronizeBackRowMissing", Culture);
        internal static string TimePostingTitle => ResourceManager.GetString("TimePostingTitle", Culture);
        internal static string UnexpectedError => ResourceManager.GetString("UnexpectedError", Culture);
        internal static string UserSettingsTitle => ResourceManager.GetString("UserSettingsTitle", Culture);
    }
}
