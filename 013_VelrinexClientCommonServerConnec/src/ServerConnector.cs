using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector.Methods;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils.Interfaces;
using Velrinex.Database;
using Velrinex.Types;
using System.Net.NetworkInformation;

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
                return ServerDataCacheManager.GetCache(this).Tables.Select(x => (IDataRow)x);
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
        private AfterDatabaseObjectChangedEventHandler AfterDatabaseObjectChanged = null;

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
        /// Add new attachment for data row
        /// </summary>
        /// <param name="parentObjectName"> Parent DatabaseObject name for which attachment will be added</param>
        /// <param name="recordGuid">Guid of parent DatabaseObject data row</param>
        /// <param name="linkObjectGuid">Guid of the link database object that manages attachments for the parent database object</param>
        /// <param name="linkRecordGuid">Guid of the link data row that is internally management link between parent data row and attachement data row.</param>
        /// <returns>The guid of newly created attachment data row</returns>
        /// <remarks>linkObjectGuid must reference valid databasebobject that manages attachments for given parent database object.
        /// Create new DataBaseObject in designer execute this method on server to connect parent database object to created database object. Then data stored in created database object must also contain link row guid. 
        /// Attachments can be visualized with AttachmentsUserControl</remarks>
        public async Task<string> AddNewAttachment(string parentObjectName, string recordGuid, string linkObjectGuid, string linkRecordGuid)
        {
            // The action is sent to the link object identified by linkObjectGuid, not to the
            // parent object; the parent name and row guid travel inside the data element.
            return await DatabaseObjectDoAction(linkObjectGuid, tr.Tables["NewAttachment"], new XmlElement("Data").AddChild("parentObjectName", parentObjectName).AddChild("recordGuid", recordGuid).AddChild("linkRecordGuid", linkRecordGuid));
        }

        /// <summary>
        /// Delete attachment for record
        /// </summary>
        /// <param name="parentObjectName">Parent DatabaseObject name for which attachment will be deleted</param>
        /// <param name="linkRecordGuid"> Guid of link DatabaseObject row that is managing link between parent data row and attachement data row</param>
        /// <remarks>For fully understanding process og attachment creation check <see cref="AddNewAttachment(string,string,string,string)">AddNewAttachment</see> help</remarks>
        public async Task DeleteAttachment(string parentObjectName, string linkRecordGuid)
        {
            // Unlike AddNewAttachment, the action is addressed by the parent object name, and only
            // the link row guid identifies what to remove.
            await DatabaseObjectDoAction(parentObjectName, tr.Tables["DeleteAttachment"], new XmlElement("Data").AddChild("linkRecordGuid", linkRecordGuid));
        }

        /// <summary>
        /// Add comment to record
        /// </summary>
        /// <param name="forObjectName">Parent DatabaseObject name for which comment will be added</param>
        /// <param name="recordGuid"> Guid of parent DatabaseObject row to which comment belongs</param>
        /// <param name="comment"> Text of the comment that will be added to given data row</param>
        /// <returns>The guid of newly created comment data row</returns>
        /// <remarks>Data is stored in some private database object "ServerCommentsLink"</remarks>
        public async Task<string> AddNewComment(string forObjectName, string recordGuid, string comment)
        {
            // An empty object name is passed because the target object is resolved on the server
            // from the action itself.
            return await DatabaseObjectDoAction("", tr.Tables["NewComment"], new XmlElement("Data").AddChild("forObjectName", forObjectName).AddChild("recordGuid", recordGuid).AddChild("comment", comment));
        }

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
        /// Sends a request to build the solution
        /// </summary>
        /// <remarks>DatabaseObjectSetWorkflowState can be uesed to do it.
        /// Currently the method is not implemented!
        /// </remarks>
        /// <returns>Http response string</returns>
        public async Task<string> BuildSolution()
        {
            // Always completes with an empty string; no request is sent.
            return await Task.FromResult("");
        }

        /// <summary>
        /// Copy one specific row and returns the new row data with the new guid in the result data table
        /// </summary>
        /// <param name="databaseObjectName">Internal name of the database object the copied data row belongs to</param>
        /// <param name="guid">Guid of the data row that should be copied</param>
        /// <param name="fieldsNew">All or some fields that the new row should get after the new row was created by copying.</param>
        /// <returns>Raw data table that contains the new data row</returns>
        public async Task<IServerConnectorDataTable> CopyRecord(string databaseObjectName, string guid, cFields fieldsNew)
        {
           // fieldsNew must not be null, because its ToXml result is added as a child of the
           // request data.
           string res = await DatabaseObjectDoAction(databaseObjectName, tr.Tables["CopyRecord"], new XmlElement("Data").AddChild("guid", guid).AddChild(fieldsNew.ToXml(false)));
            // A reply that begins with the server error marker becomes a VelrinexException
            // carrying the message with every occurrence of the marker removed; any other reply is
            // parsed as table XML.
            if (res.StartsWith(tr.Tables["ServerErrorMessage"])) throw new VelrinexException(res.Replace(tr.Tables["ServerErrorMessage"],""));
            return new TableXml(res);
        }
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
        /// <summary>
        /// Set new workflow status for DatabaseObject, with specified ID, in table that is in Charge of DatabaseObject lifecycle
        /// </summary>
        /// <param name="name">Internal name of thred database object for which the workflow state should be changed</param>
        /// <param name="recordGuid">Guid of parent DatabaseObject row to which comment belongs</param>
        /// <remarks>Data is stored in some private database object "ServerLifeCycle"</remarks>
        /// <returns>Object that can be used to identify success or failure of the method.I.E. in Javascript object can be a string with info or a Json array</returns>
        public async Task<object> DatabaseObjectSetWorkflowState(string name, string workflowState, string recordGuid, double percentValue, string reason="", bool isDigitallySigned = false)
        {
            // The digitally signed flag only selects a different server action; the data payload
            // is identical in both cases.
            return await DatabaseObjectDoAction(name, isDigitallySigned ? tr.Tables["DatabaseObjectSetWorkflowStateDigitallySign"] : tr.Tables["DatabaseObjectSetWorkflowState"], new XmlElement("Data").AddChild("workflowState", workflowState).AddChild("reason", reason).AddChild("recordGuid", recordGuid).AddChild("percentValue",percentValue));
        }

        /// <summary>
        /// Set a specified action on a specific data row.
        /// </summary>
        /// <param name="name">Internal name of thred database object for which the workflow state should be changed</param>
        /// <param name="action">Internal name of the action that should be applied on the specifi data row</param>
        /// <param name="recordGuid">Guid of parent DatabaseObject row to which comment belongs</param>
        /// <remarks>Data is stored in some private database object "ServerLifeCycle"</remarks>
        /// <returns>Object that can be used to identify success or failure of the method.I.E. in Javascript object can be a string with info or a Json array</returns>
        public async Task<object> DatabaseObjectDoAction(string name, string action, string recordGuid)
        {
            // Convenience overload that wraps only the record guid into the data element before
            // forwarding the request.
            return await DatabaseObjectDoAction(name, action, new XmlElement("Data").AddChild("recordGuid", recordGuid ));
        }

        /// <summary>
        /// Delete database object design
        /// </summary>
        /// <param name="guid">Guid of database object for wich caller want to delete design</param>
        public async Task DeleteDatabaseObjectDesign(string guid)
        {
            // Posts directly instead of going through a database object action, using the
            // design-deletion timeout.
            await Post(new XmlElement("Data").AddChild("guid", guid).ToString(), tr.Tables["DeleteDoDesign"], DODeleteDatabaseObjectDesignTimeout);
        }

        /// <summary>
        /// Delete database object setting
        /// </summary>
        /// <param name="objectName">Internal database object name for which setting should be deleted</param>
        /// <param name="typeName">DatabaseObject type</param>
        public async Task DeleteDatabaseObjectDesignSetting(string objectName, string typeName)
        {
            // Uses the SetDatabaseObjectsDesignSetting action and the set-design timeout, sending
            // only the object and type names.
            await Post(new XmlElement("Data").AddChild("objectName", objectName).AddChild("typeName", typeName).ToString(), tr.Tables["SetDatabaseObjectsDesignSetting"], DOSetDatabaseObjectDesignTimeout);
        }
        #endregion

        #region Sessions
        /// <summary>
        /// If the logged in session contains alot of configurations this methods frees ram space on the server which is used by the server.
        /// Internally the method calls DoAfterDatabaseObjectChanged
        /// </summary>
        /// <returns>Empty string if everything OK or the corresponding error message</returns>
        public async Task<string> DeregisterSession()
        {
            // No request is sent to the server; the method always returns an empty string after
            // raising the change notification.
            string result = string.Empty;
            // Null is passed as the object name, so handlers receive change arguments that name no
            // specific database object.
            DoAfterDatabaseObjectChanged(null);
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Raises the notification that can be registered to get informations about when a database object (in this case - database) was changed in the solution views for example
        /// </summary>
        public void DoAfterDatabaseObjectChanged(string databaseObjectName)
        {
            // Copying the delegate to a local keeps the null check and the invocation on the same
            // instance even if subscribers change between them.
            AfterDatabaseObjectChangedEventHandler handler = AfterDatabaseObjectChanged;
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
                Log.Debug(this, 2,"started DoMethod. GUID: " + sGuid + ". Method: " + method + ". Data: " + data);
            var res = await MethodExecutor.DoMethodAsync(sGuid, method, data, timeout);
            // Failure is detected only by a reply starting with "Exception"; the reply is returned
            // to the caller either way and nothing is thrown here.
            if (res.StartsWith("Exception"))
            {
                if (enableDoMethodLogging)
                    Log.Error(this, 2,"ERROR DoMethod " + res);
            }
            else
            {
                if (enableDoMethodLogging)
                    Log.Debug(this,3, "finished DoMethod. Result: " + res);
            }
            return res;
        }

        /// <summary>
        /// Execute object process
        /// </summary>
        /// <param name="objectName">Internal name of database object that should be processed</param>
        /// <param name="processName">Internal name of the process that should be executed for the given database object.</param>
        /// <param name="parameters">A cSortedStringList instance, that contains all parameters that should be simultaniously pushed to the server. number starts with .[0]</param>
        /// <returns>Http response string</returns>
        public async Task<string> DoObjectProcess(string objectName, string processName, cProcessParameters parameters)
        {
            // The parameters are serialized as a "parameters" element holding one "Parameter"
            // child per entry.
            string data = new XmlElement("Data").AddChild(Xmlable.FromStringValuePair("objectName", objectName)).AddChild(Xmlable.FromStringValuePair("processName", processName)).AddChild(XmlableCollection.Parse("parameters", "Parameter", parameters)).ToString();
            // A null object guid is passed because the object and process are identified by name
            // inside the data element.
            return await DoMethod(null, tr.myCSfM[196], data);
        }
        #endregion

        #endregion

    }
}
