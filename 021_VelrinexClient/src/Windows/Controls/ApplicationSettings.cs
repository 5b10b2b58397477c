/*
 * Turns a saved list layout, held as JSON, into what a DevExpress grid needs: the field names to
 * load, the column definitions with widths, the sort order and the group-by columns. The string
 * overloads parse the JSON and hand the token to the JToken overloads. GetGridFields first has the
 * server preload linked child-object fields for every named column, then checks each column
 * against the server and drops those it reports missing. GetGridFieldsAsync makes the same checks
 * with await but without the preload step, and GetGridFieldsBI makes no server checks. Each
 * builder returns null when its JSON section is absent.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Database;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Holds only static methods and keeps no state between calls, so the methods can be called in
    /// any order.
    /// </summary>
    public abstract class ApplicationSettings
    {
        /// <summary>
        /// Parses the setting with JToken.Parse, so malformed JSON throws here before any server
        /// call is made.
        /// </summary>
        public static cFieldNames GetGridFields(IServerConnector connector, string databaseObjectName, string setting, ref CGridColumnDefinitions gridColumnDefinitions)
        {
            JToken element = JToken.Parse(setting);
            return GetGridFields(connector, databaseObjectName, element, ref gridColumnDefinitions);
        }

        /// <summary>
        /// Returns the field names to load and, through the ref parameter, the matching column
        /// definitions. Both start with a hidden KeyField entry, created only when the first Grid
        /// entry is read, so an empty Grid array leaves both null. The ref value is reset to null
        /// on entry, whatever the caller passed.
        /// </summary>
        public static cFieldNames GetGridFields(IServerConnector connector, string databaseObjectName, JToken element, ref CGridColumnDefinitions gridColumnDefinitions)
        {
            cFieldNames result = null;
            gridColumnDefinitions = null;
            // Without a Grid section there is nothing to build, and the definitions have already
            // been cleared, so the caller gets null for both.
            if (element["Grid"] == null)
            {
                return null;
            }

            // Sends all column names to the server in one batch before the per-column checks
            // below; the batch includes KeyField and any names the checks will later reject.
            MarshalFieldNames(connector, databaseObjectName, element);

            foreach (JToken col in element["Grid"])
            {
                if (result == null)
                {
                    result = new cFieldNames();
                    result.Add("KeyField");
                }
                if (gridColumnDefinitions == null)
                {
                    gridColumnDefinitions = new CGridColumnDefinitions();
                    gridColumnDefinitions.Add(new GridColumn { FieldName = "KeyField", Visible = false, Width = 0 });
                }

                // A column is named by GroupByBox when present, otherwise by Name;
                // MarshalFieldNames uses the same rule, so both loops see the same names.
                string name = col["GroupByBox"] != null ? (string)col["GroupByBox"] : (string)col["Name"];
                // KeyField was already added first, hidden and with zero width, so a saved
                // KeyField column is skipped to avoid a duplicate.
                if (name == "KeyField")
                {
                    continue;
                }
                // Blocks on the server check for each column, one round trip per column. A column
                // the server reports missing is left out of both lists.
                if (!AsyncHelper.Await(() => IPAddressCache.MarshalValuesAsync(connector, databaseObjectName, name)))
                {
                    continue;
                }

                result.Add(name);
                try
                {
                    string width = (string)col["Visible"];
                    if (width == "auto")
                    {
                        gridColumnDefinitions.Add(new GridColumn { FieldName = name, Width = double.NaN /* i.e. autosize */ });
                    }
                    else
                    {
                        gridColumnDefinitions.Add(new GridColumn { FieldName = name, Width = Convert.ToDouble(width) });
                    }
                }
                catch (Exception exception)
                {
                    // By this point the name is already in the result but no definition was added,
                    // so the name list ends up one entry longer than the definitions. The error is
                    // logged and shown in a blocking message box, and the loop goes on with the
                    // next column.
                    ErrorLogger.Log("Error reading column width", exception, "ApplicationSettings.GetGridFields");
                    string width = (string)col["Visible"];
                    VelrinexMessageBox.Show("Error marshalling " + width + Environment.NewLine + exception.Message + Environment.NewLine + exception.StackTrace, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                }
            }

            // Null when the Grid array was empty; otherwise KeyField followed by every accepted
            // column in saved order.
            return result;
        }

        /// <summary>
        /// Returns the names and definitions together in a tuple, since async methods can't take
        /// ref parameters. The incoming gridColumnDefinitions argument is overwritten with null at
        /// once, so its value is never read. Unlike the synchronous version, no preload batch is
        /// sent before the per-column checks.
        /// </summary>
        public static async Task<Tuple<cFieldNames, CGridColumnDefinitions>> GetGridFieldsAsync(IServerConnector connector, string databaseObjectName, string setting, CGridColumnDefinitions gridColumnDefinitions)
        {
            cFieldNames result = null;
            gridColumnDefinitions = null;
            JToken element = JToken.Parse(setting);

            if (element["Grid"] == null)
            {
                // Returns a null tuple rather than a tuple of nulls, so callers must check the
                // tuple itself.
                return null;
            }

            foreach (JToken col in element["Grid"])
            {
                if (result == null)
                {
                    result = new cFieldNames();
                    result.Add("KeyField");
                }
                if (gridColumnDefinitions == null)
                {
                    gridColumnDefinitions = new CGridColumnDefinitions();
                    gridColumnDefinitions.Add(new GridColumn { FieldName = "KeyField", Visible = false, Width = 0 });
                }

                string name = col["GroupByBox"] != null ? (string)col["GroupByBox"] : (string)col["Name"];
                if (name == "KeyField")
                {
                    continue;
                }
                // Awaits each check in turn instead of blocking, so columns are still checked one
                // after another, in saved order.
                if (!await IPAddressCache.MarshalValuesAsync(connector, databaseObjectName, name))
                {
                    continue;
                }

                result.Add(name);
                try
                {
                    string width = (string)col["Visible"];
                    if (width == "auto")
                    {
                        gridColumnDefinitions.Add(new GridColumn { FieldName = name, Width = double.NaN /* i.e. autosize */ });
                    }
                    else
                    {
                        gridColumnDefinitions.Add(new GridColumn { FieldName = name, Width = Convert.ToDouble(width) });
                    }
                }
                catch (Exception exception)
                {
                    ErrorLogger.Log("Error reading column width", exception, "ApplicationSettings.GetGridFieldsAsync");
                    string width = (string)col["Visible"];
                    VelrinexMessageBox.Show("Error marshalling " + width + Environment.NewLine + exception.Message + Environment.NewLine + exception.StackTrace, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                }
            }

            // When the Grid array is empty, this is a tuple holding two nulls.
            return new Tuple<cFieldNames, CGridColumnDefinitions>(result, gridColumnDefinitions);
        }

        /// <summary>
        /// Builds the same output without asking the server about any column, so the connector and
        /// databaseObjectName are not used. The name list does not start with KeyField, while the
        /// definitions still do: for a Grid of A and B the names are A, B and the definitions are
        /// KeyField, A, B.
        /// </summary>
        public static cFieldNames GetGridFieldsBI(IServerConnector connector, string databaseObjectName, string setting, ref CGridColumnDefinitions gridColumnDefinitions)
        {
            cFieldNames result = null;
            gridColumnDefinitions = null;
            JToken element = JToken.Parse(setting);

            if (element["Grid"] == null)
            {
                return null;
            }

            foreach (JToken col in element["Grid"])
            {
                if (result == null)
                {
                    result = new cFieldNames();
                }
                if (gridColumnDefinitions == null)
                {
                    gridColumnDefinitions = new CGridColumnDefinitions();
                    gridColumnDefinitions.Add(new GridColumn { FieldName = "KeyField", Visible = false, Width = 0 });
                }

                string name = col["GroupByBox"] != null ? (string)col["GroupByBox"] : (string)col["Name"];
                if (name == "KeyField")
                {
                    continue;
                }

                result.Add(name);
                try
                {
                    string width = (string)col["Visible"];
                    if (width == "auto")
                    {
                        gridColumnDefinitions.Add(new GridColumn { FieldName = name, Width = double.NaN /* i.e. autosize */ });
                    }
                    else
                    {
                        gridColumnDefinitions.Add(new GridColumn { FieldName = name, Width = Convert.ToDouble(width) });
                    }
                }
                catch (Exception exception)
                {
                    ErrorLogger.Log("Error reading BI column width", exception, "ApplicationSettings.GetGridFieldsBI");
                    string width = (string)col["Visible"];
                    VelrinexMessageBox.Show("Error marshalling " + width + Environment.NewLine + exception.Message + Environment.NewLine + exception.StackTrace, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                }
            }

            return result;
        }

        /// <summary>
        /// Parses the string and delegates; the connector and object name are passed on, but the
        /// sort builder does not use them.
        /// </summary>
        public static List<GridSortInfo> GetGridSortFields(IServerConnector connector, string databaseObjectName, string setting)
        {
            JToken element = JToken.Parse(setting);
            return GetGridSortFields(connector, databaseObjectName, element);
        }

        /// <summary>
        /// Returns one GridSortInfo per Sort entry in saved order, or null when the Sort section is
        /// missing or empty.
        /// </summary>
        public static List<GridSortInfo> GetGridSortFields(IServerConnector connector, string databaseObjectName, JToken element)
        {
            List<GridSortInfo> gridSortInfos = null;
            if (element["Sort"] == null)
            {
                return null;
            }
            foreach (JToken item in element["Sort"])
            {
                if (gridSortInfos == null)
                {
                    gridSortInfos = new List<GridSortInfo>();
                }

                // Entries without GroupByBox take their name from Name and are ascending only when
                // Direction is exactly ASC.
                if (item["GroupByBox"] == null)
                {
                    GridSortInfo sortInfo = new GridSortInfo()
                    {
                        FieldName = (string)item["Name"],
                        SortOrder = (string)item["Direction"] == "ASC" ? ListSortDirection.Ascending : ListSortDirection.Descending
                    };
                    gridSortInfos.Add(sortInfo);
                }
                else
                {
                    // Entries with GroupByBox expect the full word Ascending instead; any other
                    // Direction text, including ASC or a missing value, gives Descending.
                    GridSortInfo sortInfo = new GridSortInfo()
                    {
                        FieldName = (string)item["GroupByBox"],
                        SortOrder = (string)item["Direction"] == "Ascending" ? ListSortDirection.Ascending : ListSortDirection.Descending
                    };
                    gridSortInfos.Add(sortInfo);
                }
            }

            return gridSortInfos;
        }

        /// <summary>
        /// Builds the columns to group by in saved order, or returns null when GridGroupBy is
        /// missing or empty. The connector and object name are not used.
        /// </summary>
        public static List<GridColumn> GetGridGroupByFields(IServerConnector connector, string databaseObjectName, string setting)
        {
            List<GridColumn> gridGroupByFields = null;
            JToken element = JToken.Parse(setting);
            if (element["GridGroupBy"] == null)
            {
                return null;
            }
            foreach (JToken item in element["GridGroupBy"])
            {
                if (gridGroupByFields == null)
                {
                    gridGroupByFields = new List<GridColumn>();
                }
                // Only entries named by GroupByBox can carry a GroupInterval; entries named by
                // Name get a column whose interval is left unset.
                if (item["GroupByBox"] != null)
                {
                    GridColumn fieldName = new GridColumn()
                    {
                        FieldName = (string)item["GroupByBox"]
                    };

                    gridGroupByFields.Add(fieldName);

                    if (item["GroupInterval"] != null)
                    {
                        DevExpress.XtraGrid.ColumnGroupInterval columnGroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.Default;
                        // Maps the stored number to a DevExpress ColumnGroupInterval; for example,
                        // 3 gives DateMonth. Numbers outside 1 to 7, such as 0, stay at Default.
                        // The int cast throws if the value can't be converted to an integer.
                        switch ((int)item["GroupInterval"])
                        {
                            case 1:
                                columnGroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.Value;
                                break;
                            case 2:
                                columnGroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.Date;
                                break;
                            case 3:
                                columnGroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DateMonth;
                                break;
                            case 4:
                                columnGroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DateYear;
                                break;
                            case 5:
                                columnGroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DateRange;
                                break;
                            case 6:
                                columnGroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.Alphabetical;
                                break;
                            case 7:
                                columnGroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
                                break;
                            default:
                                break;
                        }
                        fieldName.GroupInterval = columnGroupInterval;
                    }
                }
                else
                {
                    GridColumn fieldName = new GridColumn()
                    {
                        FieldName = (string)item["Name"]
                    };
                    gridGroupByFields.Add(fieldName);
                }
            }

            return gridGroupByFields;
        }

        /// <summary>
        /// Collects the name of every Grid entry, KeyField included, using the same
        /// GroupByBox-then-Name rule as the builders, and passes the whole list to the server in
        /// one call. It expects a Grid section, which GetGridFields checks before calling it.
        /// </summary>
        private static void MarshalFieldNames(IServerConnector connector, string databaseObjectName, JToken element)
        {
            List<string> fieldNames = new List<string>();
            foreach (JToken col in element["Grid"])
            {
                string name = col["GroupByBox"] != null ? (string)col["GroupByBox"] : (string)col["Name"];
                fieldNames.Add(name);
            }
            IPAddressCache.MarshalValues(connector, databaseObjectName, fieldNames);
        }
    }

    /// <summary>
    /// The server's check of the field names a saved list layout names.
    /// </summary>
    internal static class IPAddressCache
    {
        /// <summary>
        /// True when the object has a field of this name.
        /// </summary>
        public static Task<bool> MarshalValuesAsync(IServerConnector connector, string databaseObjectName, string fieldName)
        {
            // Returns the connector's task directly without awaiting it, so any fault surfaces
            // when the caller awaits or blocks on it.
            return connector.ExistsFieldInDatabaseObject(databaseObjectName, fieldName);
        }

        /// <summary>
        /// Loads the fields of the linked child objects the names point into, before the list is
        /// built.
        /// </summary>
        public static void MarshalValues(IServerConnector connector, string databaseObjectName, List<string> fieldNames)
        {
            // Blocks the calling thread until the preload finishes, so the per-column checks in
            // GetGridFields start only after it.
            AsyncHelper.Await(() => connector.PreloadLinkedChildObjectFields(databaseObjectName, fieldNames));
        }
    }
}
