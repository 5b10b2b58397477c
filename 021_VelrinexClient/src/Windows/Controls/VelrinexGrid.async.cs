/*
 * Moves one grid record a single step up or down by finding its server copy by Guid and rewriting
 * its Position field. The selected row's Guid is added to the caller's collection. A new connector
 * table is then opened with an equality filter on that Guid. The first matching row is edited,
 * given its new value and updated, in that order.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid
    {
        /// <summary>
        /// Only -1 moves the record up; any other moveDifference, such as 0 or 3, moves it down by
        /// exactly one.
        /// </summary>
        public async Task RecalculatePositionsAsync(object objSelRow,System.Collections.Generic.ICollection<string> storeRowGuids,int moveDifference)
        {
            if (objSelRow is DataRowView)
            {
                string guid = (objSelRow as DataRowView)["Guid"].ToString();
                // The Guid is recorded even when no server row matches or the position stays
                // unchanged.
                storeRowGuids.Add(guid);

                // The edit goes through this separate table on the same connector and object; the
                // grid's own ConnectorDataTable supplies only the RowCount used as the lower
                // limit.
                ServerConnectorDataTable rows = new ServerConnectorDataTable(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName);
                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison("Guid", eFieldComparison.Equal, guid));
                await rows.Open(filter, null);

                if (rows.RowCount > 0)
                {
                    // If several rows share the Guid, only the first one is read and changed.
                    int position = Convert.ToInt32(rows.Rows[0]["Position"]);
                    // Positions are treated as 1-based: with 10 rows in the grid's table, a record
                    // at 10 stays put and one at 9 becomes 10.
                    if (moveDifference != -1)
                    {
                        // move down, but not behind the last row
                        if (position < ConnectorDataTable.RowCount)
                        {
                            await rows.Edit();
                            await rows.SetFieldValue("Position", position + 1);
                            await rows.Update();
                        }
                    }
                    else
                    {
                        // move up, but not before the first row
                        if (position > 1)
                        {
                            await rows.Edit();
                            await rows.SetFieldValue("Position", position - 1);
                            await rows.Update();
                        }
                    }
                }
            }
        }
    }
}
