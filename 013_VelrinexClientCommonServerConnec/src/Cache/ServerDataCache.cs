using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Velrinex.Client.Common.ServerConnector.Cache
{
    /// <summary>
    /// A class that caches commonly used server structures.
    /// This class is for one session/connection.
    /// All accesses to this class is from the client
    /// thread.
    /// </summary>
    public class ServerDataCache
    {
        #region Private Variables

        private Dictionary<string, string> tableNameToGuid;
        private string activeUserId;
        private Entities.DesignSettings designSettings;
        private Entities.GlobalTexts globalTexts;
        private List<Table> tables;
        private List<TableGroup> tableGroups;
        private List<User> users;
        private ActiveClientInfo activeClientInfo;
        private ActiveUserInfo activeUserInfo;
        private Version serverVersion;
        private List<Tuple<string, Version>> serverPluginVersions;
        /// <summary>
        /// A ConcurrentDictionary is used here even though the other collections are plain lists
        /// and dictionaries.
        /// </summary>
        private ConcurrentDictionary<string, Entities.CObjectFields> objectFields;
        private Entities.CServerObjects serverObjects;
        private SafeDictionary<string, Permissions> permissions;
        private bool isAdmin;
        private CObjectSettings objectSettings;
        private string defaultDashboardJson;
        private cFieldNames pluginFiles;
        private Dictionary<string, string> pluginRepositoryUrls;
        private List<string> userRoles;
        private bool refreshDesigns;
        private string fontName;
        private int fontSize;

        #endregion Private Variables

        #region Public Properties

        /// <summary>
        /// A dictionary to translate from table/field name to guid.
        /// Structure = { "TabelName1"="Guid1", "TabelName2"="Guid2", ... }
        /// </summary>
        public Dictionary<string, string> TableNameToGuid
        { get { return tableNameToGuid; } set { tableNameToGuid = value; } }

        /// <summary>
        /// The guid of the currently logged in user.
        /// </summary>
        public string ActiveUserId
        { get { return activeUserId; } set { activeUserId = value; } }

        /// <summary>
        /// Application design settings.
        /// </summary>
        public Entities.DesignSettings DesignSettings
        { get { return designSettings; } set { designSettings = value; } }

        /// <summary>
        /// Global text tags for different UI languages.
        /// </summary>
        public Entities.GlobalTexts GlobalTexts
        { get { return globalTexts; } set { globalTexts = value; } }

        /// <summary>
        /// A list of all tables in the database.
        /// </summary>
        public List<Table> Tables
        { get { return tables; } set { tables = value; } }

        /// <summary>
        /// A list of all table groups.
        /// </summary>
        public List<TableGroup> TableGroups
        { get { return tableGroups; } set { tableGroups = value; } }

        /// <summary>
        /// A list of all users.
        /// </summary>
        public List<User> Users
        { get { return users; } set { users = value; } }

        /// <summary>
        /// Last recieved Active client info.
        /// </summary>
        public ActiveClientInfo ActiveClientInfo
        { get { return activeClientInfo; } set { activeClientInfo = value; } }

        /// <summary>
        /// Last recived active user info.
        /// </summary>
        public ActiveUserInfo ActiveUserInfo
        { get { return activeUserInfo; } set { activeUserInfo = value; } }

        /// <summary>
        /// The current server version.
        /// </summary>
        public Version ServerVersion
        { get { return serverVersion; } set { serverVersion = value; } }

        /// <summary>
        /// What plugings the server has loaded and their versions.
        /// </summary>
        public List<Tuple<string, Version>> ServerPluginVersions
        { get { return serverPluginVersions; } set { serverPluginVersions = value; } }

        /// <summary>
        /// The licensed items and their versions, as the main window's info box lists them; null
        /// while no licence information was received.
        /// </summary>
        public List<Tuple<string, Version>> LicenseInformations { get; set; }

        /// <summary>
        /// Fields for each table.
        /// </summary>
        public ConcurrentDictionary<string, Entities.CObjectFields> ObjectFields
        { get { return objectFields; } private set { objectFields = value; } }

        /// <summary>
        /// Object definitions for the current version of the database.
        /// </summary>
        public Entities.CServerObjects ServerObjects
        { get { return serverObjects; } private set { serverObjects = value; } }

        /// <summary>
        /// Full permission list for current user.
        /// </summary>
        public SafeDictionary<string, Permissions> Permissions
        { get { return permissions; } set { permissions = value; } }

        /// <summary>
        /// If currect user is a administrator.
        /// </summary>
        public bool IsAdmin
        { get { return isAdmin; } set { isAdmin = value; } }

        /// <summary>
        /// List of default object settings. The default settings depend on the server that we're connected to.
        /// </summary>
        public CObjectSettings ObjectSettings
        { get { return objectSettings; } set { objectSettings = value; } }

        /// <summary>
        /// This is the default dashboard specified by the server (if any).
        /// </summary>
        public string DefaultDashboardJson
        { get { return defaultDashboardJson; } set { defaultDashboardJson = value; } }

        /// <summary>
        /// List of plugin files as returned by the server.
        /// Note: This value is first set in a few navigation steps. It's a list of all files. But there is some cashing that also includes files from previous sessions. If missing files press "Refresh from Server". Then it should be ok.
        /// </summary>
        public cFieldNames PluginFiles
        { get { return pluginFiles; } private set { pluginFiles = value; } }

        /// <summary>
        /// List of plugin repositories as returned by the server.
        /// </summary>
        public Dictionary<string, string> PluginRepositoryUrls
        { get { return pluginRepositoryUrls; } private set { pluginRepositoryUrls = value; } }

        /// <summary>
        /// List of roles current user has.
        /// </summary>
        public List<string> UserRoles
        { get { return userRoles; } set { userRoles = value; } }

        /// <summary>
        /// When set to true the designs will be updated in the client.
        /// </summary>
        public bool RefreshDesigns

        { get { return refreshDesigns; } set { refreshDesigns = value; } }

        /// <summary>
        /// The currently active font, like "Arial"
        /// </summary>
        public string FontName
        { get { return fontName; } set { fontName = value; } }
        /// <summary>
        /// The currently active font size, like 12.
        /// </summary>
        public int FontSize
        { get { return fontSize; } set { fontSize = value; } }
        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Only the manager in this assembly can create instances, so every cache is either the
        /// shared one or one tied to a session added through AddSession.
        /// </summary>
        internal ServerDataCache()
        {
            // Only these fields get an empty instance here. Tables, TableGroups, Users, UserRoles
            // and ServerPluginVersions stay null until a caller assigns them.
            tableNameToGuid = new Dictionary<string, string>();
            designSettings = new Entities.DesignSettings();
            globalTexts = new Entities.GlobalTexts();
            objectFields = new ConcurrentDictionary<string, Entities.CObjectFields>();
            serverObjects = new Entities.CServerObjects();
            permissions = new SafeDictionary<string, Permissions>();
            pluginFiles = new cFieldNames();
            pluginRepositoryUrls = new Dictionary<string, string>();
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// This method resets all variables. It must be called before resetting
        /// any object since some objectd are shared between cashed and non-cached data.
        /// Language files need to be removed before creating a new language, for example.
        /// </summary>
        public void Clear()
        {
            TableNameToGuid.Clear();
            // DesignSettings is replaced before the later DesignSettings.Clear call, so that call
            // empties the new instance, not the old one. Any object still holding the old instance
            // keeps its contents.
            DesignSettings = new Velrinex.Client.Common.ServerConnector.Entities.DesignSettings();
            GlobalTexts.Clear();
            ActiveClientInfo = null;
            ActiveUserInfo = null;
            // Tables, UserRoles, Users and TableGroups may never have been assigned, for
            // example on a freshly constructed cache, so they are cleared only when set.
            Tables?.Clear();
            UserRoles?.Clear();
            RefreshDesigns = false;
            Users?.Clear();
            TableGroups?.Clear();
            DesignSettings.Clear();
            ServerObjects.Clear();
            // ObjectSettings and DefaultDashboardJson are reset to null, not to empty objects, so
            // readers must handle null after a Clear.
            ObjectSettings = null;
            DefaultDashboardJson = null;
            // The old instance is emptied and then replaced. Holders of the old reference see an
            // empty list, and the cache gets a fresh one.
            PluginFiles.Clear();
            PluginFiles = new cFieldNames();
            // Permissions has a public setter and may be set to null, which is why this
            // member is guarded.
            Permissions?.Clear();
        }

        #endregion Public Methods
    }
}
