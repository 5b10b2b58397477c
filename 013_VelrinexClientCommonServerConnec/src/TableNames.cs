// The server tables and their columns that the server data fetcher reads. The connector sends
// the names themselves (nameof), so each constant holds its own name.
namespace Velrinex.Database
{
    /// <summary>
    /// Each class groups the columns of one table, and each constant is the column name that is
    /// sent. Renaming a member changes that name, so keep it spelt exactly as the server column.
    /// </summary>
    public static class pClientPluginLinks
    {
        public const string cPluginFile = nameof(cPluginFile);
        public const string cUserGUID = nameof(cUserGUID);
    }

    /// <summary>
    /// This class lists no columns. Only its type name is here, and renaming it has no effect on
    /// column names sent.
    /// </summary>
    public static class pDataObjectDesignSettings
    {
    }

    public static class pGlobalTexts
    {
        public const string cLanguageGUID = nameof(cLanguageGUID);
        public const string cName = nameof(cName);
        public const string cText = nameof(cText);
    }

    public static class pObjectsSettings
    {
    }

    public static class pPluginRepositories
    {
        public const string cRepositoryName = nameof(cRepositoryName);
        public const string cUrl = nameof(cUrl);
    }

    public static class pSettingValues
    {
        /// <summary>
        /// cGUID, cName and cUserGUID recur across tables. Each class keeps its own copy so that a
        /// column is always written with its table, e.g. pUsers.cGUID.
        /// </summary>
        public const string cGUID = nameof(cGUID);
        public const string cNameGUID = nameof(cNameGUID);
        public const string cValueType = nameof(cValueType);
    }

    public static class pSettings
    {
        public const string cName = nameof(cName);
        public const string cTableGUID = nameof(cTableGUID);
        public const string cUserGUID = nameof(cUserGUID);
        public const string cValue = nameof(cValue);
    }

    public static class pTableGroups
    {
        public const string cGUID = nameof(cGUID);
        public const string cName = nameof(cName);
        public const string cPosition = nameof(cPosition);
    }

    public static class pTableNames
    {
        public const string cAlt = nameof(cAlt);
        public const string cCanAddNew = nameof(cCanAddNew);
        public const string cCanDelete = nameof(cCanDelete);
        public const string cCanEdit = nameof(cCanEdit);
        public const string cControl = nameof(cControl);
        public const string cDescriptionPluralSTID = nameof(cDescriptionPluralSTID);
        public const string cDescriptionSTID = nameof(cDescriptionSTID);
        /// <summary>
        /// This is a separate column from cTableGUID below. The two constants have different values
        /// and must not be swapped.
        /// </summary>
        public const string cGUID = nameof(cGUID);
        public const string cIcon = nameof(cIcon);
        public const string cIsBIObject = nameof(cIsBIObject);
        public const string cIsBlockedForActualClient = nameof(cIsBlockedForActualClient);
        public const string cIsFolder = nameof(cIsFolder);
        public const string cIsSystemTable = nameof(cIsSystemTable);
        public const string cName = nameof(cName);
        public const string cShift = nameof(cShift);
        public const string cShortCutKey = nameof(cShortCutKey);
        public const string cShowInMenu = nameof(cShowInMenu);
        public const string cTableGUID = nameof(cTableGUID);
        public const string cTableGroupGUID = nameof(cTableGroupGUID);
    }

    public static class pTables
    {
        public const string cName = nameof(cName);
    }

    public static class pUserRoleLinks
    {
        public const string cUserGUID = nameof(cUserGUID);
        public const string cUserRoleGUID = nameof(cUserRoleGUID);
    }

    public static class pUserRolePluginLinks
    {
        public const string cPluginFile = nameof(cPluginFile);
        public const string cUserRoleGUID = nameof(cUserRoleGUID);
    }

    public static class pUserRoles
    {
    }

    public static class pUsers
    {
        public const string cGUID = nameof(cGUID);
        public const string cIsAdmin = nameof(cIsAdmin);
        public const string cName = nameof(cName);
        public const string cRefreshOnChangeArg = nameof(cRefreshOnChangeArg);
        public const string cUserImage = nameof(cUserImage);
    }

    public static class clCustomer
    {
    }

    public static class clCustomerConfig
    {
    }

    public static class clDatabaseTableType
    {
    }

    public static class clPlugIn
    {
    }

    public static class clRegDB
    {
    }
}
