/*
 * Declares the connection through which the client and its plugins work with the application
 * server. It covers signing in and out, metadata on database objects, fields, captions and
 * permissions, record inserts and edits, design settings, plugin events, and a local database for
 * offline work. Many members return Tasks, while lookups such as captions, GUIDs and permission
 * flags return synchronously. Members marked UsedByPlugins form the surface that plugins call, and
 * because the connector is IDisposable, its owner has to dispose it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.AdminSettings;
using Velrinex.Client.Common.Utils.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Types.UserMapping;
using static Velrinex.Client.Common.DataLayer.ServerClasses.IDatabaseObjectKeyListItem;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    [UsedByPluginsAttribute]
    public interface IServerConnector : IDisposable
    {
        bool EnableDoMethodLogging { get; set; }

        /// <summary>
        /// Admin status is offered both as a bool and as an awaitable Task&lt;bool&gt; property, so
        /// async callers do not have to block.
        /// </summary>
        bool IsAdmin { get; }

        Task<bool> IsAdminAsync { get; }

        /// <summary>
        /// The local store can be set after construction, and IsOffline is a separate settable flag
        /// beside it.
        /// </summary>
        ILocalDatabaseConnection LocalDatabaseConnection { get; set; }
        string SessionGUID { get; }

        /// <summary>
        /// Handlers receive IAfterDatabaseObjectChangedEventArgs, which carries only the changed
        /// object's name. DoAfterDatabaseObjectChanged takes that same name.
        /// </summary>
        [UsedByPluginsAttribute]
        event AfterDatabaseObjectChangedEventHandler AfterDatabaseObjectChanged;

        IPluginObjects PluginObjects { get; set; }

        ILoginData LoginData { get; set; }

        bool ShowMessageBoxOnError { get; set; }

        /// <summary>
        /// Error texts show full technical details (stack traces, inner exceptions) when set.
        /// </summary>
        bool ShowDebugInformations { get; set; }

        object VelrinexIQApp { get; set; }

        bool IsOffline { get; set; }

        int ActiveJSONVersion { get; set; }

        string BaseUrl { get; set; }

        /// <summary>
        /// Server, ServiceClient and SspiSessionBuilder are settable transport parts.
        /// RegisterSessionWithSspi is the sign-in variant that takes no username or password.
        /// </summary>
        ITcpConnector Server { get; set; }

        IServiceClient ServiceClient { get; set; }

        ISspiSessionBuilder SspiSessionBuilder { get; set; }

        /// <summary>
        /// Each kind of call has its own read-only timeout, while DoMethod instead takes an
        /// optional timeout that defaults to null.
        /// </summary>
        TimeSpan TimeoutProcess { get; }
        TimeSpan TimeoutAction { get; }
        TimeSpan TimeoutDocumentUpload { get; }
        TimeSpan TimeoutDocumentDownload { get; }
        TimeSpan TimeoutDeleteRecord { get; }
        TimeSpan TimeoutReports { get; }

        Task<string> GetServerVersion();

        /// <summary>
        /// The two RegisterSession overloads differ only by bFast. Because clientGuid is a nullable
        /// Guid, null is an accepted argument.
        /// </summary>
        [UsedByPluginsAttribute]
        Task RegisterSession(string database, string automaticLogoffAfter, string username, string password, string language, string applicationType, Guid? clientGuid);
        Task RegisterSession(string database, string automaticLogoffAfter, string username, string password, string language, string applicationType, bool bFast, Guid? clientGuid);

        Task RegisterSessionWithSspi(string database, string automaticLogoffAfter, string language, string applicationType, Guid? clientGuid);

        bool IsFieldDefaultSettingsField(string fieldName);
        /// <summary>
        /// The argument order differs between these methods. GetDatabaseObjectName takes the field
        /// name first, while both GetFieldInDatabaseObject overloads take the object name first and
        /// the field name second.
        /// </summary>
        Task<string> GetDatabaseObjectName(string fieldName, string baseDatabaseObject);
        Task<cField> GetFieldInDatabaseObject(string baseDatabaseObject, string fieldName);
        void Synchronize();

        /// <summary>
        /// Permissions come back typed as the base Enum, so this interface does not fix the
        /// concrete enum and callers have to cast.
        /// </summary>
        Enum GetPermissions(string databaseObject);
        string GetDatabaseObjectFulltextSearchType(string databaseObjectName);
        string GetDatabaseObjectCaptionSingular(string databaseObjectName);
        string GetDatabaseObjectCaptionPlural(string databaseObjectName);
        bool IsDefaultField(string fieldName);

        Task GetFieldDefinitions();
        Task GetServerInfo();
        bool IsFeatureSupported(Features features);

        /// <summary>
        /// Client data and user data each have a synchronous getter and an awaitable overload with
        /// a refresh flag.
        /// </summary>
        [UsedByPluginsAttribute]
        IActiveClientInfo GetActiveClientData();
        Task<IActiveClientInfo> GetActiveClientData(bool refresh);
        IActiveUserInfo GetActiveUserData();

        [UsedByPluginsAttribute]
        Task<IActiveUserInfo> GetActiveUserData(bool refresh);
        Task SetDatabaseObjectFieldsAndChildsNotInList(IEnumerable<string> objectNames);

        [UsedByPluginsAttribute]
        Task<string> DeregisterSession();
        /// <summary>
        /// The out overload reports in found whether a text exists for the name, while the plugin
        /// overload returns only the string.
        /// </summary>
        string GetText(string languageGuid, string name, out bool found);

        [UsedByPluginsAttribute]
        string GetText(string languageGuid, string name);
        Task RefreshDatabaseObjectIndex(string databaseObjectName, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Takes a GUID, a method name and a data string and returns a string. A null timeout
        /// leaves the choice to the implementation.
        /// </summary>
        Task<string> DoMethod(string sGuid, string method, string data, TimeSpan? timeout = null);
        /// <summary>
        /// Design settings are scoped by forApplicationType and, in the first method, also by
        /// forUser. GetDatabaseObjectDesignSetting takes the same two flags plus the type name to
        /// read a setting back. The by-name Save returns a bool, while Update returns nothing.
        /// </summary>
        Task SaveDatabaseObjectDesignSetting(string databaseObjectName, bool forApplicationType, bool forUser, string typeName, string value, string reference);
        Task SaveGlobalDesignByNameSetting(string name, string typeName, string value);
        Task<bool> SaveDatabaseObjectDesignByNameSetting(string databaseObjectName, bool forApplicationType, string name, string typeName, string value);
        Task UpdateDatabaseObjectDesignByNameSetting(string databaseObjectName, bool forApplicationType, string name, string typeName, string value);
        Task UpdateUserAccountSettings(string oldPassword, string newPassword);
        Task<bool> ComparePasswords(string password);
        Task DeleteDatabaseObjectDesign(string guid);
        Task<IServerObject> GetObjectInfo(string objectName);

        [UsedByPluginsAttribute]
        Task<string> DoObjectProcess(string objectName, string processName, cProcessParameters parameters);

        [UsedByPluginsAttribute]
        Task<object> DatabaseObjectDoAction(string name, string action, string recordGuid);

        [UsedByPluginsAttribute]
        void AddPluginObject(IPluginObjectBase pluginObject);

        /// <summary>
        /// DoPluginEvent takes the same sender, tag and name that an IEvent carries.
        /// AddPluginObject takes the IPluginObjectBase type that IPluginObjects holds.
        /// </summary>
        [UsedByPluginsAttribute]
        Task DoPluginEvent(object sender, object tag, string name);

        /// <summary>
        /// The four InsertRecord overloads cover every mix of the optional attributes dictionary
        /// and the fromSynchronization flag: fields only, with attributes, with the flag, and with
        /// both. Each one returns a string.
        /// </summary>
        [UsedByPluginsAttribute]
        Task<string> InsertRecord(string objectName, cFields fields);
        Task<string> InsertRecord(string objectName, cFields fields, Dictionary<string, object> attributes);

        Task<string> InsertRecord(string objectName, cFields fields, bool fromSynchronization);
        Task<string> InsertRecord(string objectName, cFields fields, Dictionary<string, object> attributes, bool fromSynchronization);

        /// <summary>
        /// EditUpdateRecord has the same four shapes as InsertRecord, with the record GUID placed
        /// after the object name.
        /// </summary>
        [UsedByPluginsAttribute]
        Task<string> EditUpdateRecord(string objectName, string recordGuid, cFields fields);
        [UsedByPluginsAttribute]
        Task<string> EditUpdateRecord(string objectName, string recordGuid, cFields fields, Dictionary<string, object> attributes);

        Task<string> EditUpdateRecord(string objectName, string recordGuid, cFields fields, bool fromSynchronization);
        Task<string> EditUpdateRecord(string objectName, string recordGuid, cFields fields, Dictionary<string, object> attributes, bool fromSynchronization);

        Task<string> AddNewAttachment(string forObjectName, string recordGuid, string linkObjectGuid, string linkRecordGuid);

        [UsedByPluginsAttribute]
        string GetDatabaseObjectNameFromGUID(string guid);
        string GetDatabaseObjectBaseName(string databaseObjectName);

        [UsedByPluginsAttribute]
        Task<bool> ExistsFieldInDatabaseObject(string databaseObjectName, string fieldName);
        Task<IServerConnectorDataTable> GetAttachments(string objectGuid, string attachmentObjectName);
        Task PreloadLinkedChildObjectFields(string databaseObjectName, List<string> fieldNames);

        [UsedByPluginsAttribute]
        string GetDatabaseObjectGUID(string databaseObjectName);
        Task<IObjectDesignSetting> GetDatabaseObjectDesignSetting(string databaseObjectName, bool forApplicationType, bool forUser, string typeName);
        Task<cField> GetFieldInDatabaseObject(string databaseObjectName, string fieldName, cField field);
        Task<cFields> GetObjectFieldsWithoutCopy(string databaseObjectName);
        Task SetDatabaseObjectFieldsAndChilds(string databaseObjectName);
        Task SetDatabaseObjectFieldsAndChilds(List<string> databaseObjectNames);

        /// <summary>
        /// These overloads return their results through ref parameters, so every variable has to be
        /// assigned before the call. The two GUID-based overloads also fill databaseObjectName and
        /// return a string.
        /// </summary>
        [UsedByPluginsAttribute]
        void GetDatabaseObjectProperties(string databaseObjectName, ref string captionSingular, ref string captionPlural, ref string groupName, ref string groupCaption);
        void GetDatabaseObjectProperties(string databaseObjectName, ref string captionSingular, ref string captionPlural, ref string groupName, ref string groupCaption, ref bool allowAddNew, ref bool allowEdit, ref bool allowDelete, ref bool allowShow, ref bool showOnStartScreen, ref string comboBoxType, ref string fulltextSearchType);
        string GetDatabaseObjectProperties(string databaseObjectGuid, ref string databaseObjectName, ref string captionSingular, ref string captionPlural, ref string groupName, ref string groupCaption);
        string GetDatabaseObjectProperties(string databaseObjectGuid, ref string databaseObjectName, ref string captionSingular, ref string captionPlural, ref string groupName, ref string groupCaption, ref bool allowAddNew, ref bool allowEdit, ref bool allowDelete, ref bool allowShow, ref bool showOnStartScreen);

        void DoAfterDatabaseObjectChanged(string databaseObjectName);
        Task<cChildDatabaseObjects> GetObjectChildDatabaseObjects(string databaseObjectName);

        [UsedByPluginsAttribute]
        Task<cFields> GetObjectFields(string databaseObjectName, bool onlyRemote = false);

        void SaveLoginData(ILoginData ld);

        [UsedByPluginsAttribute]
        void LoadLoginData();

        Task<List<String>> GetClientAuthorizations(List<string> authorizationGuids, List<string> authorizationNames);

        [UsedByPluginsAttribute]
        bool GetDatabaseObjectAllowShow(string databaseObjectName);

        bool IsSuperuser();
        Task<string> BuildSolution();

        /// <summary>
        /// GetDocumentsChildDatabaseObject and its Async twin have identical signatures and both
        /// return Task&lt;string&gt;. The same holds for the two GetLastChangeDatabaseObject
        /// methods below.
        /// </summary>
        Task<string> GetDocumentsChildDatabaseObject(string databaseObjectName);
        Task<string> GetDocumentsChildDatabaseObjectAsync(string databaseObjectName);
        Task<IActiveSetting> GetActiveSettingName(string objectName, string typeName);
        Task DeleteDatabaseObjectDesignSetting(string objectName, string typeName);

        bool GetDatabaseObjectAllowAddNew(string databaseObjectName);
        bool GetDatabaseObjectAllowEdit(string databaseObjectName);
        bool GetDatabaseObjectAllowDelete(string databaseObjectName);
        Task<IServerConnectorDataTable> CopyRecord(string databaseObjectName, string guid, cFields fieldsNew);

        [UsedByPluginsAttribute]
        string GetChildDatabaseObjectNameFromObjectName(string objectName, string baseObjectName);
        Task InboxObjectRelateTo(string inboxGuid, string toDatabaseObject, string toRecordGuid, string toRecordGuidField);
        Task<cActions> GetObjectActions(string databaseObjectName);
        Task<object> GetLastChangeDatabaseObject(string databaseObjectName);
        Task<object> GetLastChangeDatabaseObjectAsync(string databaseObjectName);
        Task<string> GetParentDatabaseObjectFromObjectName(string objectName, string baseObjectName);
        Task<cActions> GetActions();
        string GetDatabaseObjectComboBoxType(string databaseObjectName);
        bool GetDatabaseObjectAllowShowGUID(string guid);
        /// <summary>
        /// Each IObjectSearchRecord pairs a database object name with a record GUID, so hits from
        /// different objects stay apart.
        /// </summary>
        Task<List<IObjectSearchRecord>> GetFilteredRecordGUIDS(string filterText);
        Task<List<string>> GetFirstFilterWords(string word);
        Task<string> AddNewLike(string forObjectName, string recordGuid);
        Task<string> AddNewComment(string forObjectName, string recordGuid, string comment);
        Task DeleteAttachment(string forObjectName, string linkRecordGuid);
        /// <summary>
        /// percentValue is a double, reason defaults to an empty string, and isDigitallySigned
        /// defaults to false, so callers may pass only the first four arguments.
        /// </summary>
        Task<object> DatabaseObjectSetWorkflowState(string name, string workflowState, string recordGuid, double percentValue, string reason = "", bool isDigitallySigned = false);
        Task<string> GetDatabaseObjectFieldGUID(string databaseObjectName, string field);
        Task<string> GetGlobalSetting(string key);
        IBitmapImage GetUserImage(string userGuid);
        bool IsLocalHost { get; }
        /// <summary>
        /// With params, a caller can pass any number of IServerMethod objects in one call, or an
        /// array of them.
        /// </summary>
        Task ExecuteAsync(params IServerMethod[] methods);
        /// <summary>
        /// The value is nullable, so readers have to handle a missing one.
        /// </summary>
        int? PasswordExpirationInDays { get; }
        bool IsLoggedIn { get; }
        Task<UserMappingData> GetUserMappingData();
        Task SaveAdminSettings(AdminSettings adminSettings);
        Task<AdminSettings> GetAdminSettings();
        Task SaveUserMapping(SaveUserMappingParams saveUserMappingParams);
        /// <summary>
        /// SwitchClient takes the client GUID as a string, while the RegisterSession overloads take
        /// it as a nullable Guid.
        /// </summary>
        [UsedByPluginsAttribute]
        Task SwitchClient(string clientGuid, bool updateUsersTable);

        /// <summary>
        /// The kind of connector: the connection to the application server unless an implementer
        /// says otherwise.
        /// </summary>
        ParamTypes ConnectorType => ParamTypes.ClientServer;

        /// <summary>
        /// The type of a database object (its TYPE column); empty when it has none.
        /// </summary>
        string GetObjectType(string databaseObjectName);
        /// <summary>
        /// When the object with this GUID was last changed; tick zero when unknown.
        /// </summary>
        Task<DateTime> GetLastUsageOfControlAsync(string databaseObjectGuid);
        /// <summary>
        /// Reads the table's rows again, with its field definitions and form data.
        /// </summary>
        Task GetControlAsync(IServerConnectorDataTable table);
        /// <summary>
        /// The database object that the given field of a database object links to (empty when
        /// the field is not known).
        /// </summary>
        string GetLinkedTableName(string databaseObjectName, string fieldName);
        /// <summary>
        /// The application the session is registered as; empty before the first sign-in.
        /// </summary>
        ApplicationInfo Application { get; }

        /// <summary>
        /// The prefix of the server's entity (table) names; joined with MainEntityPrefix it names
        /// the table that holds the pivot designs.
        /// </summary>
        string EntityPrefix { get; set; }

        /// <summary>
        /// The part of the design table's name that follows EntityPrefix.
        /// </summary>
        string MainEntityPrefix { get; set; }
    }
}
