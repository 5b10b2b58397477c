using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector.Methods;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils.Interfaces;
using Velrinex.Database;
using Velrinex.Types;
using System.Net.NetworkInformation;
using StringHolders;

namespace Velrinex.Client.Common.ServerConnector
{
    [UsedByPlugins]
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        public bool EnableDoMethodLogging
        {
            get
            {
                return enableDoMethodLogging;
            }
            set
            {
                enableDoMethodLogging = value;
            }
        }

        public static IServerConnector CurrentConnector
        {
            get
            {
                return currentConnector;
            }
            private set
            {
                currentConnector = value;
            }
        }

        private IEnumerable<IDataRow> Databases
        {
            get
            {
                return ServerDataCacheManager.GetCache(this).Tables.Select(x => x.DataRow);
            }
        }

        public static bool IsNetworkAvailable
        { 
            get
            { 
                lock (IsNetworkAvailableLockObject)
                {
                    // Local time is used for both the stored timestamp and the comparison, so the
                    // interval is measured against the same clock.
                    DateTime now = DateTime.Now;
                    // The network state is probed at most once every 30 seconds; calls inside that
                    // window return the cached value. The lock keeps the timestamp and the cached
                    // value consistent when several threads read the property at once.
                    if (IsNetworkAvailableLastServerCheck < now - new TimeSpan(0, 0, 30))
                    {
                        // Before the first probe the timestamp is DateTime.MinValue, so the first
                        // read always performs a real check instead of returning the default
                        // false.
                        IsNetworkAvailableLastServerCheckValue = NetworkInterface.GetIsNetworkAvailable();
                        IsNetworkAvailableLastServerCheck = now;
                    }

                    return IsNetworkAvailableLastServerCheckValue;
                }
            }
        }

        public bool IsLocalHost
        {
            get
            {
                // Only the exact host name "localhost" (in any case) and the IPv4 loopback address
                // count as local; other loopback forms such as "::1" or a machine name return
                // false.
                if (this.LoginData.Server.ToLower() == "localhost" || this.LoginData.Server == "127.0.0.1")
                    return true;

                return false;
            }
        }

        private readonly string RegisterSessionKey = "81D1EDBD-85A1-47B2-9442-F4F1CDD205AB";
        private readonly TimeSpan CFSTimeout = TimeSpan.FromMinutes(10);
        private readonly TimeSpan DODefaultTimeout = TimeSpan.FromMinutes(10);
        private readonly TimeSpan DOLongTimeout = TimeSpan.FromMinutes(10);
        private readonly TimeSpan DOLongRunningPluginTimeout = TimeSpan.FromMinutes(10);
        private readonly TimeSpan DOSetDatabaseObjectDesignTimeout = TimeSpan.FromMinutes(10);
        private readonly TimeSpan DODeleteDatabaseObjectDesignTimeout = TimeSpan.FromMinutes(10);
        private readonly TimeSpan DOSSPITimeout = TimeSpan.FromMinutes(10);
        private bool enableDoMethodLogging = false;
        private static IServerConnector currentConnector;
        private static bool IsNetworkAvailableLastServerCheckValue;
        private static DateTime IsNetworkAvailableLastServerCheck;
        private static object IsNetworkAvailableLockObject = new object();
        private FeatureManager features = new FeatureManager();
        private IServerMethodExecutor MethodExecutor;
        private ISspiSessionBuilder _sspiSessionBuilder;
        private int jsonVersion;
        private string _baseUrl;
        public static int serverCalls;

        private object _serverConnection;
        private int? _sspiSessionId;
        private bool _sspiLogin;
        private ILocalDatabaseConnection _lastServerAccessDatabaseObject;
        private ILoginData _loginData;
        private IPluginObjects _pluginObjects = new PluginObjects();
        private ITcpConnector _server;
        private IServiceClient localServiceClient;
        private string LastServerAccessDatabaseGuid;
        private bool enableOfflineMode = true;
        private string LastServerAccess_lastKnownVersionHash;
        private string LastServerAccess_lastKnownCachedDataHash;
        private string LastServerAccess_lastKnownCachedMetaDataHash;
        private Utils.Timer.Timer checkLoginThread;
        private bool checkLoginThreadWorkToDo = true;
        private string LastServerAccessDatabaseName;
        private AfterDatabaseObjectChangedEventHandler _afterDatabaseObjectChanged = null;
        private bool _isOffline;
        private string _sessionGuid;
        private bool _showMessageBoxOnError;
        private int? _passwordExpirationInDays;
        private bool _isLoggedIn;
        private object _velrinexIQApp;
        private string _deviceName;
        private static readonly string LoginDataFileName = "LoginData.xml";
        private string loginDatabase;
        private string loginUsername;
        private string loginLanguage;
        private const string MyNamespace = "Velrinex.Client.Common.ServerConnector";

        public ServerConnector()
        {
            // The executor receives this connector, so DoMethod routes every server call through
            // it from construction on.
            MethodExecutor = new BasicServerMethodExecutor(this);
            BaseUrl = string.Empty;
            // JSON version 1 is the default until a caller sets ActiveJSONVersion.
            ActiveJSONVersion = 1;
            // Every new instance replaces the static CurrentConnector, so the most recently
            // constructed connector is the one returned to static callers.
            CurrentConnector = this;
        }

        #region IServerConnector Members

        public int ActiveJSONVersion
        {
            get
            {
                return jsonVersion;
            }
            set
            {
                jsonVersion = value;
            }
        }

        public ISspiSessionBuilder SspiSessionBuilder
        {
            get
            {
                return _sspiSessionBuilder;
            }

            set
            {
                this._sspiSessionBuilder = value;
            }
        }

        #region Attachments

        /// <summary>
        /// Add like to record
        /// </summary>
        /// <param name="forObjectName">Parent DatabaseObject name for which like will be added</param>
        /// <param name="recordGuid"> Guid of parent DatabaseObject row to which like belongs</param>
        /// <returns>Message</returns>
        /// <remarks>Data is stored in some private database object "ServerCommentsLink"</remarks>
        public async Task<string> AddNewLike(string forObjectName, string recordGuid)
        {
            return await DatabaseObjectDoAction("", tr.Tables["NewLike"], new XmlElement("Data").AddChild("forObjectName", forObjectName).AddChild("recordGuid", recordGuid));
        }
        #endregion

        #region Management methods

        /// <summary>
        /// Use that metod to add plugin object (some server or client side functionality) to the server connector 
        /// </summary>
        /// <param name="pluginObject">Plugin object instance</param>
        public void AddPluginObject(IPluginObjectBase pluginObject)
        {           
            // Adding the same plugin twice is ignored, so Init runs at most once per instance held
            // in the collection.
            if (this.PluginObjects.Exists(pluginObject))
            {
                return;
            }
            // The plugin name is overwritten with the runtime type name before Init, so Init and
            // later lookups see the type name rather than any name the caller set.
            pluginObject.Name = pluginObject.GetType().Name;
            // Init runs before the plugin is added, so if Init throws the plugin is not
            // registered.
            pluginObject.Init(this);
            ((ICollection<IPluginObjectBase>)this.PluginObjects).Add(pluginObject);
        }

        public string BaseUrl
        {
            get
            {                
                return _baseUrl;
            }
            set
            {                
                _baseUrl = value;
            }
        }
        #endregion

        #region Metadata operation

        /// <summary>
        /// Returns the ForeignObjectName element's value when the element exists; otherwise maps a
        /// known Init action to its built-in object name. An unknown action without a foreign name
        /// returns null.
        /// </summary>
        private string GetObjectNameForAction(string action, JsonElement x)
        {
            string objectName = null;
            string foreignObjectName = null;
            // A present ForeignObjectName wins even when the action is one of the known Init
            // actions, and objectName then stays null.
            if (x.Elements.Exists("ForeignObjectName"))
            {
                foreignObjectName = x.Elements.Item("ForeignObjectName").ValueString;
            }
            else
            {
                switch (action)
                {
                    case "InitServerArea":
                        objectName = "ServerArea";
                        break;
                    case "InitProcessResultValues":
                        objectName = "ProcessResultValues";
                        break;
                    case "InitMessageInfo":
                        objectName = "System log";
                        break;
                    case "InitServerCommentsLink":
                        objectName = "ServerCommentsLink";
                        break;
                    case "InitServerAttachmentsLink":
                        objectName = "ServerAttachmentsLink";
                        break;
                    case "InitServerLikes":
                        objectName = "ServerLikes";
                        break;
                    case "InitFileSystemImport":
                        objectName = "FileSystemImport";
                        break;
                    case "InitColorCategory":
                        objectName = "ColorCategory";
                        break;
                }
            }
            // Both names are logged, so exactly one of them is normally empty in the message.
            Log.Debug(this, "Local Connectors object name '" + objectName + "', foreign object name '" + foreignObjectName + "'", null, "ServerConnector");
            return foreignObjectName ?? objectName;
        }

        #region DatabaseObjects

        #endregion

        #region Sessions

        /// <summary>
        /// Raises the notification that can be registered to get informations about when a database object (in this case - database) was changed in the solution views for example
        /// </summary>
        public void DoAfterDatabaseObjectChanged(string databaseObjectName)
        {
            // Copying the delegate to a local keeps the null check and the invocation on the same
            // instance even if subscribers change between them.
            AfterDatabaseObjectChangedEventHandler handler = _afterDatabaseObjectChanged;
            if (handler == null)
                return;
            handler(this, new AfterDatabaseObjectChangedEventArgs() { DatabaseObjectName = databaseObjectName });
        }
        #endregion
        #endregion

        #region Core

        /// <summary>
        /// Executes the request on the Server if a network connection was established, otherwise the PostExceptionOccured is new raised
        /// </summary>
        /// <param name="sGuid">GUID of the object that should use the given method</param>
        /// <param name="method">Method that should be executed on the server</param>
        /// <param name="data">User data that can be sent to the server</param>
        /// <param name="timeout">If not null, the timeout can be explicitly set</param>
        /// <returns>Result of the server action</returns>
        public async Task<string> DoMethod(string sGuid, string method, string data, TimeSpan? timeout = null)
        {
            // The static counter is shared by all connectors and is incremented without
            // synchronization, so concurrent calls may be undercounted.
            serverCalls++;
            if (enableDoMethodLogging)
                Log.Debug(this, "started DoMethod. GUID: " + sGuid + ". Method: " + method + ". Data: " + data);
            var res = await ServiceClient.DoMethodAsync(sGuid, method, data, timeout);
            // Failure is detected only by a reply starting with "Exception"; the reply is returned
            // to the caller either way and nothing is thrown here.
            if (res.StartsWith("Exception"))
            {
                if (enableDoMethodLogging)
                    Log.Error(this, "ERROR DoMethod " + res);
            }
            else
            {
                if (enableDoMethodLogging)
                    Log.Debug(this, "finished DoMethod. Result: " + res);
            }
            return res;
        }

        /// <summary>
        /// Sends an action whose data is an XML element (AddNewLike); the reply is returned as it is.
        /// </summary>
        private async Task<string> DatabaseObjectDoAction(string name, string action, XmlElement data)
        {
            return await DoMethod(SessionGUID, action, data.ToString(), TimeoutAction);
        }

        /// <summary>
        /// Loads the fields, child objects and actions of the first object and of the others; the
        /// first is not asked for again when its entry is already cached.
        /// </summary>
        private async Task Utils(string databaseObjectName, IEnumerable<string> others, CObjectFields cached = null)
        {
            List<string> names = others.ToList();
            if (cached == null)
                names.Insert(0, databaseObjectName);
            await GetObjectFieldsAsync(names);
        }

        #endregion

        #endregion

        /// <summary>
        /// The table that links the records of a parent object to other records (attachments).
        /// </summary>
        private string GetRecordLinkTableName(string parentObjectName)
        {
            return "RecordLinks:" + parentObjectName;
        }

        /// <summary>
        /// The first length characters of the text (all of a shorter text).
        /// </summary>
        private string Left(string text, int length)
        {
            return text.Length <= length ? text : text.Substring(0, length);
        }

        /// <summary>
        /// A database object row marked as a superuser row; rows without the mark count as not.
        /// </summary>
        private static bool IsSuperuserRow(IDataRow row)
        {
            return row.Table.Columns.Contains("is_superuser") && VelrinexConvert.ToBoolean(row["is_superuser"]);
        }

        /// <summary>
        /// The type of a database object: the TYPE column of its cached TABLE row, read like the
        /// combo box type. Empty when the column does not exist or no row has the name.
        /// </summary>
        public string GetObjectType(string databaseObjectName)
        {
            if (!ServerDataCacheManager.GetCache(this).ObjectFields["TABLE"].ObjectFields.Exists("TYPE"))
                return string.Empty;

            var row = from r in Databases where r["NAME"].ToString() == databaseObjectName select r["TYPE"].ToString();
            return row.FirstOrDefault() ?? string.Empty;
        }

        // The client holds no naming of its own for the design table: both parts are plain
        // connector values, empty until the login or the caller sets them.
        public string EntityPrefix { get; set; } = string.Empty;

        public string MainEntityPrefix { get; set; } = string.Empty;

        public async Task<DateTime> GetLastUsageOfControlAsync(string databaseObjectGuid)
        {
            object lastChange = await GetLastChangeDatabaseObjectAsync(GetDatabaseObjectNameFromGUID(databaseObjectGuid));
            return lastChange is DateTime time ? time : new DateTime(0L);
        }

        public async Task GetControlAsync(IServerConnectorDataTable table)
        {
            if (table is ServerConnectorDataTable dataTable)
            {
                await dataTable.RefreshAsync();
                dataTable.Form.Data = dataTable.Table;
            }
        }
    }
}
