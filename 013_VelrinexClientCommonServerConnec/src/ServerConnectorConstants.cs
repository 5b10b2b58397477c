// Names the server connector's pieces read from the server replies or send as table and column
// names. Where a piece sends a name that the server must know, the constant holds its own name.
namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Columns of the link tables (DeleteAttachment, DeleteDatabaseObjectDesignSetting).
    /// </summary>
    public static class Fields
    {
        public const string GUID = nameof(GUID);
        public const string linkRecordGuid = nameof(linkRecordGuid);
        public const string parentGUID = nameof(parentGUID);
        public const string type = nameof(type);
        public const string createUser = nameof(createUser);
        public const string linkRelation = nameof(linkRelation);
    }

    public static class ObjectNames
    {
        /// <summary>
        /// The table of the workflows and desktop extensions (columns ObjectGUID, IsPackage, Name, WorkFlow).
        /// </summary>
        public const string t_WorkFlow = nameof(t_WorkFlow);

        public static class types
        {
            public const string Link = nameof(Link);
        }
    }

    /// <summary>
    /// Elements of the GetActions reply.
    /// </summary>
    public static class JSONObject
    {
        public const string RESULTDONEELEMENTNAME = "done";
        public const string RESULTDATAELEMENTNAME = "data";
        public const string RESULTDATAELEMENTACTIONSNAMENAME = "name";
        public const string RESULTDATAELEMENTACTIONSTEXTNAME = "text";
        public const string RESULTDATAELEMENTACTIONSMAINNAME = "main";
    }

    public static class LanguageKeys
    {
        public static class Constants
        {
            /// <summary>
            /// The element of a process reply that holds its message.
            /// </summary>
            public const string Message = nameof(Message);
        }
    }

    public static class cSystem
    {
        /// <summary>
        /// The element a server reply carries an error in, as the other replies read it.
        /// </summary>
        public const string cSystem_Error_Json_Text = "Error";
        public const string cSystem_InternalErrorText = "Internal error";
    }

    public static class cProject
    {
        public static class cProject_Common
        {
            /// <summary>
            /// The element of an insert reply that holds the new record's GUID.
            /// </summary>
            public const string GUID = nameof(GUID);
        }
    }

    public static class ClientFeature
    {
        public const string CFuserField = nameof(CFuserField);
    }
}

namespace Velrinex.Client.Common.ServerConnector.DataTableTypes
{
    /// <summary>
    /// Tables of the design settings.
    /// </summary>
    public static class DataTableNames
    {
        public const string DatabaseObjectApplicationTypes = nameof(DatabaseObjectApplicationTypes);
        public const string DesignTypes = nameof(DesignTypes);
        public const string ObjectDesignSettingValues = nameof(ObjectDesignSettingValues);
    }

    public static class FieldsNames
    {
        public static class ObjectDesignSettingValuesFields
        {
            public const string DatabaseObjectGUID = nameof(DatabaseObjectGUID);
            public const string TypeGUID = nameof(TypeGUID);
            public const string Field = nameof(Field);
            public const string Value = nameof(Value);
        }
    }
}
