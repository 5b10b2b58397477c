/*
 * Part of a detail view control with three helpers built on the server connector: collecting field
 * keys, reading one field for a filter, and refreshing grid filter descriptions.
 */
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDesktopUserControlWithSettings
{
    async Task<cFieldNames> loadFieldNames(cChildDatabaseObject databaseObject)
    {
        var fieldNames = this.Connector.GetObjectFields(databaseObject.DatabaseObjectName);
        var fieldNamesTemp = new cFieldNames();

        // Matches on each entry's value, not its key, and adds the key only when the value both
        // starts with "oid_" and ends with "_dp".
        using var fieldName = (from a in await fieldNames
                               where a.Value.ToString().StartsWith("oid_")
                               where a.Value.ToString().EndsWith("_dp")
                               select a).GetEnumerator();

        while (fieldName.MoveNext())
            fieldNamesTemp.Add(fieldName.Current.Key);

        return fieldNamesTemp;
    }

    async Task<object?> Worker(string objectName, cFieldNames fn, string field, cFilter filter)
    {
        try
        {
            var dataTable = new ServerConnectorDataTable(this.Connector, objectName, fn);

            // A field the object lacks yields null without loading any rows.
            if ((await this.Connector.GetObjectFields(objectName)).ContainsKey(field))
            {
                await dataTable.GetTextCachedAsync(filter, null);

                // Only exactly one matching row gives a value; zero or several rows return false,
                // so callers can tell "no unique row" from a missing field or error (null).
                if (dataTable.RowCount == 1)
                {
                    var result = dataTable.Rows[0][field].Value;

                    return result;
                }

                return false;
            }
            else
                dataTable = null;
        }
        catch (Exception e)
        {
            e.LogError(this, 217946);
            return null;
        }

        return null;
    }

    async void RefreshGridsFilterDescription()
    {
        this.Log(217976, null, 218092);

        try
        {
            // Nothing is refreshed while the content is itself a grid.
            if (this.Content is VelrinexGrid)
                return;

            if (!string.IsNullOrEmpty(this.FilterDescription))
                await this.RefreshGridDescription(this.FilterDescription, true, true);

            this.RefreshGrids(false, false);
        }
        catch (Exception e)
        {
            e.LogError(this, 218092);
        }
    }
}
