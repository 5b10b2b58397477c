/*
 * Answers permission, caption and link questions about database objects by reading rows from the
 * server data cache or from the Databases collection. Most lookups match a row on its "name"
 * column, or on "guid_for_edit", and use the first match. When no row matches they fall back to
 * false, an empty string, null or the IsAdmin flag. Active client and user data, table rows and
 * object fields come from ServerDataCacheManager.GetCache(this), so their results depend on what
 * that cache holds for this connector.
 */
using System.Linq;
using System.Text;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector, System.IDisposable
    {
        public object VelrinexIQApp
        {
            get
            {
                return _velrinexIQApp;
            }

            set
            {
                _velrinexIQApp = value;
            }
        }

        private string AddWhere(string where)
        {
            // The always-true start lets a condition be joined with " AND ". For example, "x = 1"
            // gives " WHERE 1 = 1 AND x = 1" when the ACL feature is not supported. When ACL is
            // supported, the given condition is dropped and only the neutral clause is returned.
            string w = " WHERE 1 = 1";
            if ((IsFeatureSupported(Velrinex.Types.Features.ACL) == false))
            {
                w = w + " AND " + where;
            }

            return w;
        }

        public bool IsFeatureSupported(Velrinex.Types.Features feature)
        {
            return features.IsSupported(feature);
        }

        public Velrinex.Client.Common.DataLayer.ServerClasses.IActiveClientInfo GetActiveClientData()
        {
            // This and GetActiveUserData both read from the same cache instance for this
            // connector, not from a server call made here.
            return Cache.ServerDataCacheManager.GetCache(this).ActiveClientInfo;
        }

        public Velrinex.Client.Common.DataLayer.ServerClasses.IActiveUserInfo GetActiveUserData()
        {
            return Cache.ServerDataCacheManager.GetCache(this).ActiveUserInfo;
        }

        public string? GetChildDatabaseObjectNameFromObjectName(string objectName, string? baseObjectName)
        {
            Velrinex.Client.Common.ServerConnector.Entities.CObjectFields objectFields = this.GetObjectFieldsAndChildsInList(objectName);
            if ((objectFields.ChildDatabaseObjects is not null))
            {
                // Each child entry's key is its name, and its value's DatabaseObjectName is
                // compared with baseObjectName. The first matching key is returned, or null when
                // no child matches.
                return objectFields.ChildDatabaseObjects.Select(dbo => new { Name = dbo.Key, Base = dbo.Value.DatabaseObjectName }).Where(nb => nb.Base == baseObjectName).Select(nb => nb.Name).FirstOrDefault<string>();
            }

            return null;
        }

        public bool GetDatabaseObjectAllowAddNew(string databaseObjectName)
        {
            // This reads the cached Tables rows rather than Databases. With no matching row,
            // FirstOrDefault gives false, so an unknown object reports that adding is not allowed.
            return Velrinex.Client.Common.ServerConnector.Cache.ServerDataCacheManager.GetCache(this).Tables.Select(table => table.DataRow).Where(row => (row["name"] as string) == databaseObjectName).Select(row => Velrinex.Types.VelrinexConvert.ToBoolean(row["allow_add_new"])).FirstOrDefault<bool>();
        }

        public bool GetDatabaseObjectAllowDelete(string databaseObjectName)
        {
            // An unknown name yields false here and in GetDatabaseObjectAllowEdit.
            return this.Databases.Where(row => (row["name"] as string) == databaseObjectName).Select(row => Velrinex.Types.VelrinexConvert.ToBoolean(row["allow_delete"])).FirstOrDefault<bool>();
        }

        public bool GetDatabaseObjectAllowEdit(string databaseObjectName)
        {
            return this.Databases.Where(row => (row["name"] as string) == databaseObjectName).Select(row => Velrinex.Types.VelrinexConvert.ToBoolean(row["allow_edit"])).FirstOrDefault<bool>();
        }

        public bool GetDatabaseObjectAllowShow(string databaseObjectName)
        {
            // While offline, no row is consulted and visibility follows IsAdmin alone.
            if ((IsOffline == true))
            {
                return IsAdmin;
            }

            // The cast to bool? separates "no matching row" (null) from a row whose flag is false.
            // Only the first case falls back to IsAdmin.
            return this.Databases.Where(row => (row["name"] as string) == databaseObjectName).Select(row => (bool?)Velrinex.Types.VelrinexConvert.ToBoolean(row["allow_show"])).FirstOrDefault<bool?>() ?? IsAdmin;
        }

        public bool GetDatabaseObjectAllowShowGUID(string guid)
        {
            // An empty guid counts as visible without any lookup.
            if ((guid == string.Empty))
            {
                return true;
            }

            return this.Databases.Where(row => (row["guid_for_edit"] as string) == guid).Select(row => (bool?)Velrinex.Types.VelrinexConvert.ToBoolean(row["allow_show"])).FirstOrDefault<bool?>() ?? IsAdmin;
        }

        public string GetDatabaseObjectBaseName(string databaseObjectName)
        {
            // The first matching row's column value is turned into text. With no match, the result
            // is an empty string, as in the two caption lookups below.
            return this.Databases.Where(row => (row["name"] as string) == databaseObjectName).Select(row => row["y3R_3RTable2_TO"].ToString())!.FirstOrDefault<string>() ?? string.Empty;
        }

        public string GetDatabaseObjectCaptionPlural(string databaseObjectName)
        {
            return this.Databases.Where(row => (row["name"] as string) == databaseObjectName).Select(row => row["caption_plural"].ToString())!.FirstOrDefault<string>() ?? string.Empty;
        }

        public string GetDatabaseObjectCaptionSingular(string databaseObjectName)
        {
            return this.Databases.Where(row => (row["name"] as string) == databaseObjectName).Select(row => row["caption_singular"].ToString())!.FirstOrDefault<string>() ?? string.Empty;
        }
        /// <summary>
        /// The database object that the given field of a database object links to, read from the
        /// object fields cached after sign-in; empty when the object's fields are not cached or the
        /// field does not exist.
        /// </summary>
        public string GetLinkedTableName(string databaseObjectName, string fieldName)
        {
            Cache.ServerDataCache cache = Cache.ServerDataCacheManager.GetCache(this);
            // The checks run left to right, so a null cache or name stops before the dictionary
            // lookup, and Item is reached only for a field that exists.
            if (cache == null || databaseObjectName == null || !cache.ObjectFields.TryGetValue(databaseObjectName, out var objectFields) || objectFields.ObjectFields == null || !objectFields.ObjectFields.Exists(fieldName))
            {
                return string.Empty;
            }

            // A field with no linked object yields an empty string rather than null.
            return objectFields.ObjectFields.Item(fieldName).LinkDatabaseObject ?? string.Empty;
        }
        /// <summary>
        /// The application the session is registered as (set by the session registration).
        /// </summary>
        public Velrinex.Client.Common.DataLayer.ServerClasses.ApplicationInfo Application { get; private set; } = new Velrinex.Client.Common.DataLayer.ServerClasses.ApplicationInfo();
    }
}
