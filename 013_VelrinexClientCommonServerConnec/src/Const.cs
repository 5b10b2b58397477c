// Keys of the server replies that GetObjectFieldsMethod and GetActiveUserDataMethod read. Each
// constant holds its own name.
namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// A reply key must be spelt exactly like the member that names it. Renaming a member changes
    /// the key looked for, and the matching value in the reply would no longer be found.
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// These four keys have no 'c' prefix, unlike the rest. Since each value is the member
        /// name, the key is read exactly as written here. The members are in ordinal order,
        /// capitals before lower case, which puts these four first.
        /// </summary>
        public const string GooglePassword = nameof(GooglePassword);
        public const string GoogleUsername = nameof(GoogleUsername);
        public const string LastReplication = nameof(LastReplication);
        public const string SkypeId = nameof(SkypeId);
        public const string cActions = nameof(cActions);
        public const string cActiveClient = nameof(cActiveClient);
        public const string cActiveClientTeam = nameof(cActiveClientTeam);
        public const string cActiveLocation = nameof(cActiveLocation);
        public const string cActivePurchaseUnit = nameof(cActivePurchaseUnit);
        public const string cActiveSalesUnit = nameof(cActiveSalesUnit);
        public const string cCaption = nameof(cCaption);
        public const string cChildDBObjects = nameof(cChildDBObjects);
        public const string cControlReadOnly = nameof(cControlReadOnly);
        public const string cControlType = nameof(cControlType);
        public const string cControlVisible = nameof(cControlVisible);
        public const string cDBObjectCaption = nameof(cDBObjectCaption);
        public const string cDialExtension = nameof(cDialExtension);
        public const string cEMail = nameof(cEMail);
        public const string cEmployeePosition = nameof(cEmployeePosition);
        public const string cErrorVariable = nameof(cErrorVariable);
        public const string cExistsInDatabase = nameof(cExistsInDatabase);
        public const string cFax = nameof(cFax);
        public const string cFieldType = nameof(cFieldType);
        public const string cFields = nameof(cFields);
        public const string cFilter = nameof(cFilter);
        public const string cFirstName = nameof(cFirstName);
        /// <summary>
        /// Has the same value as the cGUID constants of the table classes in Velrinex.Database,
        /// since all are nameof of the same spelling.
        /// </summary>
        public const string cGUID = nameof(cGUID);
        public const string cInDialog = nameof(cInDialog);
        public const string cInRow = nameof(cInRow);
        public const string cIndexField = nameof(cIndexField);
        public const string cIsIndex = nameof(cIsIndex);
        public const string cIsNullable = nameof(cIsNullable);
        public const string cLanguage = nameof(cLanguage);
        public const string cLastName = nameof(cLastName);
        public const string cLinkBooleanField = nameof(cLinkBooleanField);
        public const string cLinkDatabaseObject = nameof(cLinkDatabaseObject);
        public const string cLinkField = nameof(cLinkField);
        public const string cLinkMasterField = nameof(cLinkMasterField);
        public const string cLinkSlaveField = nameof(cLinkSlaveField);
        public const string cMaxLength = nameof(cMaxLength);
        public const string cMobilePhone = nameof(cMobilePhone);
        public const string cName = nameof(cName);
        public const string cObjectDatabaseName = nameof(cObjectDatabaseName);
        public const string cObjects = nameof(cObjects);
        public const string cPhone = nameof(cPhone);
        public const string cPrimaryKey = nameof(cPrimaryKey);
        public const string cSearchDatabaseObjects = nameof(cSearchDatabaseObjects);
        public const string cTitle = nameof(cTitle);
        public const string cTitleSuffix = nameof(cTitleSuffix);
        public const string cUniqueIndex = nameof(cUniqueIndex);
    }
}
