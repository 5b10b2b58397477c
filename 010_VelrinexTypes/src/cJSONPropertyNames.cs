/*
 * Lists the short keys used for properties in JSON messages, each a constant whose value is an
 * abbreviation such as "RG" for RecordGUID. Method and Ok are the exceptions and keep full words
 * as keys. Entries run mostly in name order, with a few placed after WorkflowStates outside that
 * order. Unlike cJSONMethodNames, the values here are not all distinct: three keys are each shared
 * by two members.
 */
namespace Velrinex.Types
{
    
    
    

    public static class cJSONPropertyNames 
               
    {
         
        public const string Action = "AC";
        public const string Actions = "A";
        public const string Aggregate = "AGG";
        public const string AggregateFields = "AF";
        public const string ApplicationType = "AT";

        public const string Ascending = "ASC";

        public const string Attributes = "ATR";
        public const string AuthorizationGUIDs = "AUG";
        public const string AuthorizationNames = "AUN";
        
        public const string AutomaticLogoffAfter = "ALA";

        public const string Caption = "C";
        public const string CaptionPlural = "CP";
        public const string CaptionSingular = "CS";

        /// <summary>
        /// CascadingDelete and ChildDatabaseObjects (below) both use "CD", so the key alone cannot
        /// tell which of the two a value belongs to.
        /// </summary>
        public const string CascadingDelete = "CD";
        public const string CheckAttachments = "CA";
        public const string CheckComments = "CC";
        public const string CheckLikes = "CL";

        public const string ChildDatabaseObjects = "CD";
        public const string Client = "CLI";

        public const string Comparison = "CMP";
        public const string ComparisonValue = "CMPV";

        public const string Conjunction = "CJ";

        public const string ControlReadOnly = "CR";

        public const string ControlType = "CT";

        public const string ControlVisible = "CV";
        public const string CultureInfo = "CI";
        public const string DataSet = "DS";
        public const string DatabaseName = "DN";

        public const string DatabaseObject = "D";
        public const string DatabaseObjectName = "DO";
        public const string DatabaseObjects = "DOS";
        
        public const string DecimalPlaces = "DP";

        public const string DynamicQueryParameters = "DCP";
        public const string Error = "ERR";
        public const string Errortext = "ERRT";
        public const string Events = "E";
        public const string ExistsAttachments = "EA";
        public const string ExistsComments = "EC";
        public const string ExistsFieldDefinition = "EFD";
        public const string ExistsInDatabase = "ED";
        public const string ExistsLikes = "EL";
        public const string FeatureVector = "SFS";
        public const string FetchBlockSize = "FBS";

        public const string Field = "F";
        /// <summary>
        /// FieldDefinitions shares "FD" with FromDate, and FieldNew and FieldOld use FDN and FDO,
        /// which start with FD; only whole-key equality separates these four.
        /// </summary>
        public const string FieldDefinitions = "FD";
        public const string FieldName = "FN";
        public const string FieldNames = "FNS";

        public const string FieldNew  = "FDN";
        public const string FieldOld  = "FDO";
        public const string Fields = "FS";

        public const string Filter = "FL";

        public const string FilterField = "FF";
        public const string FilterText = "FTX";
        public const string FilterTextFullText = "FTXF";

        public const string Filters = "FLS";
        public const string ForApplicationType = "FAT";
        public const string ForUser = "FU";
        public const string FromDate = "FD";
        public const string FromFieldName = "FFN";
        public const string FromObjectName = "FON";
        public const string FromRecordFields = "FRF";
        public const string FromSynchronization = "FSY";
        public const string GUID = "GU";
        public const string GetBlobFieldValue = "GBFV";
        public const string Global = "G";

        public const string GroupCaption  = "GC";
        public const string GroupName = "GN";
        public const string GroupedMethodCallsData = "GCMA";
        public const string IP = "IP";
        public const string In = "IN";
        public const string InboxGUID = "IG";
        public const string Internal = "I";
        public const string IsDigitallySigned = "IDS";
        public const string IsIndexed = "II";
        public const string JSONVersion = "JSONV";
        public const string Language = "LAN";
        public const string LastChange = "LC";

        public const string Length = "L";
        public const string LinkDatabaseObject = "LD";
        public const string LinkFieldName = "LF";
        public const string LockedFeatures = "LFS";
        public const string MaxRecords = "MR";
        /// <summary>
        /// Method and Ok keep their full words as keys; under C# string == the comparison is
        /// case-sensitive, so "method" in lowercase is a different key.
        /// </summary>
        public const string Method = "Method";
        public const string MethodData = "MDA";
        public const string MethodResultArray = "MRA";

        public const string Name = "N";
        public const string NewPassword = "NPWD";
        public const string NewPrintJobAfterEveryRecord = "NPJAER";
        public const string NextState = "NS";

        public const string ObjectName = "O";
        public const string Ok = "Ok";
        public const string OldPassword = "OPWD";

        public const string OrderBy = "OB";
        public const string Out = "OUT";
        public const string ParentDatabaseObject = "PD";
        public const string ParentDatabaseObjectName = "PDN";
        public const string ParentFieldName = "PF";
        public const string ParentRecordGUID = "PRG";
        /// <summary>
        /// "PW" is the prefix of PasswordExpired ("PWE") and PasswordExpirationInDays ("PWEID"),
        /// while OldPassword and NewPassword use OPWD and NPWD, so each must be read by its exact
        /// key.
        /// </summary>
        public const string Password = "PW";
        public const string PasswordExpirationInDays = "PWEID";
        public const string PasswordExpired = "PWE";
        public const string PercentValue = "PV";
        public const string ProcessName = "PN";
        public const string ProcessParameters = "PP";
        public const string Protected = "P";

        public const string Reason = "RN";
        public const string RecordGUID = "RG";
        public const string RecordGUIDS = "RGS";
        public const string Reference = "RF";
        public const string RemoveEditFlag = "REF";
        /// <summary>
        /// Required and Rows (below) both use "R"; the same letter also starts RE, REF, RC, RG, RGS
        /// and more, so keys are compared whole.
        /// </summary>
        public const string Required = "R";
        public const string RowCount = "RC";
        public const string RowGUID = "ROG";
        public const string Rows = "R";
        public const string RunOnClient = "ROC";
        public const string SQLText = "SQL";
        public const string SearchDatabaseObjects = "SDO";
        public const string ServerVersion = "SV";
        public const string Session = "S";
        public const string SetControlState = "SCS";
        /// <summary>
        /// These three SSPI keys sit beside the EstablishSspiSession code "SSPI", which is defined
        /// in cJSONMethodNames, not here.
        /// </summary>
        public const string SspiSessionEstablished = "SSPIE";
        public const string SspiSessionId = "SSPIS";
        public const string SspiToken = "SSPIT";
        public const string ThousandSeparator = "TS";
        public const string ToDatabaseObject = "TDO";
        public const string ToDate = "TD";
        public const string ToRecordGUID = "TRG";
        public const string ToRecordGUIDField = "TRGF";

        public const string Type = "T";
        public const string TypeName = "TN";
        public const string Unique = "U";
        public const string UniqueIndexField = "UIE";
        public const string UserMessage = "UM";
        public const string Username = "UN";
        public const string Value = "V";
        public const string Values = "VS";
        public const string WithoutAdditonalFilters = "WAF";
        public const string Word = "W";
        public const string Words = "WS";
        public const string WorkflowState = "WFS";
        public const string WorkflowStateCaption = "WSC";
        public const string WorkflowStateFieldName = "WFSFN";
        public const string WorkflowStateMethods = "WSM";
        public const string WorkflowStateName = "WFSN";
        public const string WorkflowStates = "WFSS";

        /// <summary>
        /// TimeZone and the entries after it are outside the name order above, so search the whole
        /// class for an existing key before adding one; "RE" here is also the prefix of REF
        /// (RemoveEditFlag).
        /// </summary>
        public const string TimeZone = "TZ";

        public const string RegularExpression = "RE";

        public const string ForceRegularExpressionMatch = "FREM";

        public const string PluginName = "PIN";
        public const string PluginVersion = "PIV";
        public const string PluginVersions = "PIVS";
    }
}
