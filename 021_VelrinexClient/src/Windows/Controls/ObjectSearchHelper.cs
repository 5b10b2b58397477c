using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Reads the desktop actions (the database object "desktopaction", whose changes make the menu
    /// search its icons again) of one type, for the menu's icon search (DesktopMenu.doSearchIcons).
    /// Works on the current server connection.
    /// </summary>
    public class ObjectSearchHelper
    {
        private const string DesktopActionObjectName = "desktopaction";
        private const string TypeField = "Type";
        private const string KeyField = "Key";

        /// <summary>
        /// One desktop action: its key (the menu narrows the list by it) and its record.
        /// </summary>
        public class ObjectSearchRecordOfType
        {
            public string Key { get; set; }

            public IDataRow Row { get; set; }

            public override string ToString() => Key;
        }

        /// <summary>
        /// The desktop actions whose type is the given one; an empty list without a connection.
        /// </summary>
        public async Task<List<ObjectSearchRecordOfType>> getObjectSearchRecordsOfType(string type)
        {
            IServerConnector connector = ServerConnector.CurrentConnector;
            if (connector == null)
                return new List<ObjectSearchRecordOfType>();

            ServerConnectorDataTable table = new ServerConnectorDataTable(connector, DesktopActionObjectName);
            await table.Open(new cFilter(new cFilterComparison(TypeField, eFieldComparison.Equal, type)));

            return (table.Rows ?? Enumerable.Empty<IDataRow>())
                .Select(row => new ObjectSearchRecordOfType { Key = row[KeyField]?.ToString(), Row = row })
                .ToList();
        }
    }
}
