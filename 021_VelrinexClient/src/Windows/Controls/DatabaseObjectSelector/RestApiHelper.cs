using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector
{
    /// <summary>
    /// The server's description of the database objects for the selection tree, read through the
    /// current server connection: an object's child objects, its fields and its GUID.
    /// </summary>
    public class RestApiHelper
    {
        public static RestApiHelper Instance { get; } = new RestApiHelper();

        /// <summary>
        /// One child object: the database object's name and its caption.
        /// </summary>
        public class DatabaseItem
        {
            public string Name { get; set; }

            public string Caption { get; set; }
        }

        private static IServerConnector Connector => Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector;

        /// <summary>
        /// The child objects of the object, by database object name; null without a connection.
        /// </summary>
        public async Task<Dictionary<string, DatabaseItem>> GetDatabaseChildItemsAsync(string objectName)
        {
            if (Connector == null)
                return null;

            cChildDatabaseObjects childObjects = await Connector.GetObjectChildDatabaseObjects(objectName);
            Dictionary<string, DatabaseItem> items = new Dictionary<string, DatabaseItem>();
            foreach (cChildDatabaseObject childObject in childObjects.Select(pair => pair.Value))
            {
                items[childObject.DatabaseObjectName] = new DatabaseItem { Name = childObject.DatabaseObjectName, Caption = childObject.CaptionPlural };
            }

            return items;
        }

        /// <summary>
        /// The GUID of the database object with the name.
        /// </summary>
        public string GetDatabaseObject(string objectName)
        {
            return Connector?.GetDatabaseObjectGUID(objectName);
        }

        /// <summary>
        /// The fields of the object (onlyRemote: only those the server holds).
        /// </summary>
        public async Task<cFields> GetReportFieldsAsync(string objectName, bool onlyRemote)
        {
            if (Connector == null)
                return new cFields();

            return await Connector.GetObjectFields(objectName, onlyRemote);
        }
    }
}
