namespace Velrinex.Types;

/// <summary>
///     Alte Features (vor GIA Methode)
/// </summary>
public enum Features
{
    /// <summary>
    ///     ImprovedLocalization
    /// </summary>
    ImprovedLocalization = 11,

    /// <summary>
    ///     BatchedMethodCalls
    /// </summary>
    BatchedMethodCalls = 12,

    /// <summary>
    ///     Ssl rest api
    /// </summary>
    SSLRestApi = 13,

    /// <summary>
    ///     HashedPasswords
    /// </summary>
    HashedPasswords = 14,

    /// <summary>
    ///     ParameterizedSqlReports
    /// </summary>
    ParameterizedSqlReports = 15,

    /// <summary>
    ///     ActiveDirectoryAuthentication
    /// </summary>
    ActiveDirectoryAuthentication = 16,

    /// <summary>
    ///     GetServerVersion
    /// </summary>
    GetServerVersion = 17,

    /// <summary>
    ///     GetFieldDefinitions
    /// </summary>
    GetFieldDefinitions = 18,

    /// <summary>
    ///     SwitchCompanyClient
    /// </summary>
    SwitchCompanyClient = 19,

    /// <summary>
    ///     StoreAttachmentsInOneTable
    /// </summary>
    StoreAttachmentsInOneTable = 20,

    /// <summary>
    ///     ImprovedWorkflowStateMethodLogic
    /// </summary>
    ImprovedWorkflowStateMethodLogic = 21,

    /// <summary>
    ///     JsonEncode (IN filters sent as JSON lists)
    /// </summary>
    JsonEncode = 22,

    /// <summary>
    ///     ACL (the server filters rows by access lists)
    /// </summary>
    ACL = 23,

    /// <summary>
    ///     Live (record links carry their parent object)
    /// </summary>
    Live = 24
}
