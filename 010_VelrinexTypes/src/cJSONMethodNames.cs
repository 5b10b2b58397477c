/*
 * Gives each server operation a short code string, such as "RS" for RegisterSession, that stands
 * for the full name in JSON method messages. Every code in the class is distinct, so a received
 * code maps back to exactly one member, and a new member needs a code no other member uses.
 * Nothing here is called; the constants only fix the spelling that callers must share.
 */
namespace Velrinex.Types
{
    public static class cJSONMethodNames
    {
        public const string RegisterSession = "RS";
        public const string BuildSolution = "BS";

        public const string DatabaseObjectDoAction = "DODA";
        public const string DatabaseObjectSetWorkflowState = "DOSWS";
        public const string DoObjectProcess = "DOP";
        public const string GetAttachmentObjects = "GAO";
        public const string GetCommentObjects = "GCO";
        public const string GetLikeObjects = "GLO";
        public const string FetchNextDataPacket = "FNDP";
        public const string InitUpload = "IU";
        public const string AddDataPacket = "ADP";

        public const string RefreshDatabaseObjectIndex = "RDOI";


        public const string InboxObjectRelateTo = "IORT";

        /// <summary>
        /// "DS" is also the first two letters of every DataSet code (DSA, DSI, DSE, DSD, DSEU, DSU,
        /// DSDE, DSCE), so codes must be matched by whole-string equality, never by prefix.
        /// </summary>
        public const string DeregisterSession = "DS";

        public const string UpdateRecord = "UR";
        
        public const string BeginTrans = "BT";
        public const string RollbackTrans = "RT";
        public const string CommitTrans = "CT";
        public const string CreateTable = "CRT";
        public const string AlterTableCreateIndex = "ATCR";
        public const string AlterTableDropIndex = "ATDI";
        public const string AlterTableAddColumns = "ATAC";
        public const string AlterTableDropColumns = "ATDC";
        public const string AlterTableAlterColumn = "ATALC";
        public const string AlterTableAddPrimaryKey = "ATAPK";
        public const string ExecuteSQL = "ES";

        /// <summary>
        /// ODS and OD differ only by the trailing S, another case where prefix matching would pick
        /// the wrong operation.
        /// </summary>
        public const string OpenDataSetSQL = "ODS";
        public const string OpenDataSet = "OD";

        public const string GetWorkflowStates = "GWS";
        public const string GetFilteredRecordGUIDS = "GFRG";
        public const string GetFirstFilterWords = "GFFW";
        public const string SaveDatabaseObjectDesignSetting = "SDDS";
        public const string SaveDatabaseObjectDesignByNameSetting = "SDDNS";
        public const string UpdateDatabaseObjectDesignByNameSetting = "UDDNS";
        public const string DeleteDatabaseObjectDesign = "DDD";
        public const string GetDatabaseObjectDesignSetting = "GDDS";
        public const string GetActiveClientData = "GACD";
        public const string GetActiveUserData = "GAUD";
        public const string GetServerInfo = "GSI";
        public const string GetServerVersion = "GSV";
        /// <summary>
        /// cJSONPropertyNames holds the keys SspiToken, SspiSessionId and SspiSessionEstablished
        /// alongside this code.
        /// </summary>
        public const string EstablishSspiSession = "SSPI";
        public const string GetWindowsClientAuthorizations = "GWCA";

        public const string GetDatabaseObjectSettings = "GDS";
        public const string GetDatabaseObjectProperties = "GDP";
        public const string GetAllDatabaseObjectsProperties = "GADP";
        public const string GetLastChangeDatabaseObject = "GLCD";
        public const string GetActions = "GA";

        public const string GetObjectFields = "GOF";
        public const string DataSetCancelEdit = "DSCE";

        public const string DataSetAddNew = "DSA";
        public const string DataSetInsert = "DSI";
        public const string DataSetEdit = "DSE";
        public const string DataSetDelete = "DSD";
        public const string DataSetEditUpdate = "DSEU";
        public const string CopyRecord = "CR";
        public const string DataSetUpdate = "DSU";
        public const string DataSetDoEvents = "DSDE";

        public const string SaveApplicationSetting = "SAS";
        public const string GetApplicationSetting = "GAS";

        public const string BatchedMethodCalls = "GMC";
        public const string UpdateUserAccountSettings = "UUAS";
        public const string ComparePasswords = "CP";
        public const string GetUserMappingData = "GUMD";

        public const string GetAdminSettings = "GASE";

        public const string SaveAdminSettings = "SASE";

        public const string SaveUserMapping = "SUM";

        public const string GefFieldDefinitions = "GFD";

        public const string SwitchCompanyClient = "SCC";
    }
}
