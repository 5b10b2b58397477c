using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics.Printing;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    /// <summary>
    /// The lists and value checks the print manager's design menu reads.
    /// </summary>
    internal static class Globals
    {
        internal static class Enumerations
        {
            /// <summary>
            /// The print designs stored for an object: the records of the designs list view whose
            /// object is the given one, with all their fields; empty when there are none.
            /// </summary>
            public static async Task<IEnumerable<IDataRow>> GetHistoryObjectDesigns(IServerConnector connector, string objectName)
            {
                var filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison(nameof(cDesign.ObjectName), eFieldComparison.Equal, objectName));
                var table = new ServerConnectorDataTable(connector, DatabaseNames.DesignsListView);
                await table.Open(filter, null);
                return (IEnumerable<IDataRow>)table.Rows ?? Array.Empty<IDataRow>();
            }
        }

        internal static class Conversion
        {
            /// <summary>
            /// True when the field value holds something: neither null nor the database's null.
            /// </summary>
            public static bool IsNotNull(object value)
            {
                return value != null && value != DBNull.Value;
            }
        }
    }
}
