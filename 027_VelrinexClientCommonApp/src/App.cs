namespace Velrinex.Client.Common.App
{
    using System;

    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.Localization;
    using Velrinex.Client.Common.Utils.Types;

    /// <summary>
    /// Main App instance.
    /// Velrinex.Client.Common.DataLayer.ServerClasses.ServerEntity offers already access e.g. to current user, current org, etc.
    /// So this class is for client wide connections.
    /// It can be accesiible as a singleton = App.Instance.
    /// </summary>
    public class App
    {
        /// <summary>
        /// Singleton
        /// </summary>
        private static readonly App instance = new App();

        /// <summary>
        /// Stores localized language, that controls what actually will be displayed and which date format will be used.
        /// </summary>
        private IClientSettings settings;

        /// <summary>
        /// Connection to the server, used for the server localization.
        /// </summary>
        private IServerConnector serverConnector = null;

        /// <summary>
        /// True when dashboards are active. When user navigated to other activity/area.
        /// </summary>
        private bool isDashboardActive = true;

        /// <summary>
        /// True when localization keys should be shown.
        /// </summary>
        private bool showLocaStringIds;

        /// <summary>
        /// Prevents a default instance of the <see cref="App"/> class from being created.
        /// </summary>
        private App()
        {
            // The field is already true; this keeps the constructor's starting state explicit.
            this.IsDashboardActive = true;
        }

        /// <summary>
        /// Gets only instance.
        /// </summary>
        public static App Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// When true than localization keys are used.
        /// </summary>
        public bool ShowLocaStringIds
        {
            get { return this.showLocaStringIds; }
            private set
            {
                if (showLocaStringIds != value)
                {
                    this.showLocaStringIds = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this dashboard is active or not (when user was navigated to other area).
        /// </summary>
        public bool IsDashboardActive
        {
            get
            {
                return this.isDashboardActive;
            }

            set
            {
                if (this.isDashboardActive == value)
                {
                    return;
                }

                this.isDashboardActive = value;
            }
        }

        /// <summary>
        /// App init. 
        /// Server connector can be injected later as it depends on connection to server that something currently can not be connected.
        /// </summary>
        /// <param name="clientSettings">Client settings.</param>
        /// <param name="serverConnector">Server connector.</param>
        /// <param name="showLocaStringIds">When true than localization keys are used.</param>
        public static void Init(IClientSettings clientSettings, IServerConnector serverConnector, bool showLocaStringIds = false)
        {
            // The settings, connector and flag are overwritten on each call, so a later Init
            // replaces all three, including resetting the connector to null if null is passed.
            Instance.Settings = clientSettings;
            Instance.serverConnector = serverConnector;
            Instance.ShowLocaStringIds = showLocaStringIds;
        }

        /// <summary>
        /// Gets client settings.
        /// </summary>
        public IClientSettings Settings
        {
            get { return this.settings; }
            private set
            {
                if (this.settings != value)
                {
                    this.settings = value;
                }
            }
        }

        /// <summary>
        /// Returns localized translated display text.
        /// </summary>
        /// <param name="key">String to translate </param>
        /// <param name="found">True when found in translator</param>
        /// <returns>Translated string or not translated in case that Instance is not setup / initialized.</returns>
        public string GetServerLocalizedText(string key, out bool found)
        {
            if (string.IsNullOrEmpty(key))
            {
                // Null or empty counts as found so callers do not treat it as a missing
                // translation.
                found = true;
                return key;
            }

            if (this.serverConnector == null)
            {
                // Before a connector is injected the key is returned as is and reported as not
                // found.
                found = false;
                return key;
            }

            // Settings and its UILanguage are not null-checked here, so Init must have been given
            // non-null settings before a connector is set; the language is passed to the server as
            // its ServerID text.
            return this.serverConnector.GetText(Instance.Settings.UILanguage.ServerID.ToString(), key, out found);
        }

        /// <summary>
        /// Returns localized translated display text.
        /// </summary>
        /// <param name="key">String to translate (or id when ithe server localization is used).</param>
        /// <returns>Translated string or not translated in case that Instance is not setup / initialized.</returns>
        public string GetServerLocalizedText(string key)
        {
            bool found;
            string text;

            if (key == null || key == string.Empty)
            {
                return key;
            }

            // Only placeholder texts go to the server; any other string is returned unchanged as
            // already final text.
            if (!LocalizationHelper.IsPlaceHolderText(key))
            {
                return key;
            }

            // From here on key holds the bare placeholder id, which is what the server lookup and
            // the decorations receive.
            key = LocalizationHelper.GetPlaceHolderId(key);

            text = this.GetServerLocalizedText(key, out found);
            // Debug key display wins over the translated text: the placeholder id is shown marked
            // as found or missing, and the fetched text is discarded.
            if (Instance.ShowLocaStringIds)
            {
                if (found)
                {
                    return LocalizationHelper.DecorateResx(key);
                }

                return LocalizationHelper.DecorateMissingResx(key);
            }

            // With the debug language, missing texts are made visible by marking the id instead of
            // returning the untranslated key.
            if (!found && Instance.DebugLanguageIsOn)
            {
                return LocalizationHelper.DecorateMissingResx(key);
            }

            return text;
        }

        /// <summary>
        /// Returns true when current language is debug language.
        /// </summary>
        public bool DebugLanguageIsOn
        {
            get
            {
                // Before Init there are no settings, so the debug language counts as off.
                if (this.Settings != null)
                {
                    return LanguageHelper.IsDebugLanguage(this.Settings.UILanguage);
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
