/*
 * Turns a dashboard tile's SQL text into a query that can be run, and reads lists of dashboards,
 * object groups and database objects from the central server. GetDataTable cuts off the ORDER BY
 * part and passes the rest to ResolveVariablesInString. It then applies the grid filter delegates
 * and the table-name marker, re-attaches the order part with parameters from BuildQueryParameters,
 * and runs the query on the view model's connector. Each [[name]] placeholder is filled in turn:
 * multi-select values become quoted lists, text values become numbered query parameters in one
 * shared DynamicQueryParameters, and whatever is left falls back to default values. The group and
 * object readers return one fixed group when the central connector is offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using DevExpress.Data.Filtering;
using DevExpress.Mvvm;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Utility;
using Velrinex.Client.Common.Grid;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.Helpers
{
    public abstract partial class DatabaseHelper
    {
        #region Methods

        /// <summary>
        /// Writes each variable into the SQL text as a parenthesised, quoted list. For example, the
        /// text value a,O'Neil becomes ('a','O''Neil'), because each embedded quote is doubled.
        /// </summary>
        private static string ParseMultiSelectVariables(string sqlText, IEnumerable<VariableModel> tileVariables, IValueConverter converter)
        {
            foreach (var variable in tileVariables)
            {
                // Falls back from the current value to the converted default, then to an empty
                // string, so value is never null here.
                var value = variable.Value ?? converter.Convert(variable.DefaultValue, null, null, null) ?? string.Empty;
                switch (value)
                {
                    // A string list is quoted item by item with no splitting, so items that
                    // contain commas stay whole.
                    case IEnumerable<string> list:
                        value = $"({string.Join(",", list.Select(s => $"'{s?.Replace("'", "''")}'"))})";
                        break;
                    case string str:
                        // Set before the try so that an empty string, which leaves the switch
                        // early, is written as the empty list ().
                        value = "()";
                        try
                        {
                            if (string.IsNullOrEmpty(str)) break;
                            var formattableString = $"({string.Join(",", str.Split(',').Select(s => $"'{s.Replace("'", "''")}'"))})";
                            value = formattableString;
                        } catch (FormatException e)
                        {
                            LogEx.LogR(MethodInfo.GetCurrentMethod(), "Value could not be parsed.", e);
                        }
                        break;
                }

                // A value of any other type reaches this step unchanged and is written with its
                // ToString form.
                sqlText = sqlText.Replace($"[[{variable.Name}]]", $"{value}");
            }

            return sqlText;
        }

        /// <summary>
        /// A text value takes the place of [[name]] (or of '[[name]]') as a query parameter, so it
        /// never becomes SQL text; an empty value or a value of another type is written as before.
        /// </summary>
        private static string ReplaceVariableWithParameter(string sqlText, string name, object value, DynamicQueryParameters parameters)
        {
            // Only a non-empty text value whose placeholder is present gets a parameter. Null,
            // empty text, non-text values and absent placeholders are written inline, so no unused
            // parameter is added.
            if (!(value is string text) || text.Length == 0 || !sqlText.Contains($"[[{name}]]"))
            {
                return sqlText.Replace($"[[{name}]]", $"{value}");
            }

            // Names are numbered from the current count, so several calls that share one
            // collection get distinct names. With two parameters already added, the new one is
            // VARIABLEVALUE2.
            var parameterName = $"VARIABLEVALUE{parameters.Count}";
            parameters.Add(new DynamicQueryParameter { Name = parameterName, Value = text });
            // The quoted form is replaced first. Otherwise '[[x]]' would turn into
            // '@VARIABLEVALUE0', a string literal instead of a parameter reference.
            return sqlText.Replace($"'[[{name}]]'", $"@{parameterName}").Replace($"[[{name}]]", $"@{parameterName}");
        }

        /// <summary>
        /// Removes the two fixed filter markers from the text and leaves everything else unchanged.
        /// GetDataTable removes the same markers itself.
        /// </summary>
        private static string NormalizeText(string text)
        {
            string result = text;
            if (text.Contains($"[[DA{Constants.FILTERNAME}_DIMENSION_a.ACCOUNTTYPE:]]"))
            {
                result = result.Replace($"[[DA{Constants.FILTERNAME}_DIMENSION_a.ACCOUNTTYPE:]]", string.Empty); 
            }

            if (text.Contains($"[[DA{Constants.FILTERNAME}ADV_0:]]"))
            {
                result = result.Replace($"[[DA{Constants.FILTERNAME}ADV_0:]]", string.Empty);
            }

            return result;
        }

        private static DynamicQueryParameters BuildQueryParameters(IEnumerable<VariableModel> targetVariables, ICollection<string> sourceVariableNames, IValueConverter converter)
        {
            var parameter = new DynamicQueryParameters();
            // Copies the variables into a list only when they are not one already, so the name
            // lookup below does not enumerate a lazy sequence again for each name.
            var variables = targetVariables as IList<VariableModel> ?? targetVariables.ToList();
            // Walks over a copy because matched names are removed from the caller's collection
            // during the loop, and that collection keeps only the names that found no variable.
            foreach (var sourceVariableName in sourceVariableNames.ToList())
            {
                // Throws if two variables share the name, because SingleOrDefault allows at most
                // one match.
                var targetVariable = variables.SingleOrDefault(x => x.Name == sourceVariableName);
                if (targetVariable == null) continue;
                // The parameter name drops the first two characters of the placeholder name. A
                // name shorter than two characters would throw here.
                var variableName = sourceVariableName.Substring(2);
                var variableValue = targetVariable.Value ?? converter.Convert(targetVariable.DefaultValue, null, null, null) ?? string.Empty;
                parameter.Add(new DynamicQueryParameter
                {
                    Name = variableName,
                    Value = variableValue
                });
                sourceVariableNames.Remove(sourceVariableName);
            }

            return parameter;
        }

        public static string ResolveVariablesInString(IServerConnector connector, IEnumerable<DashboardVariableViewModel> allVariables, IEnumerable<DashboardVariableWithValueViewModel> dashboardVariables, IEnumerable<VariableModel> tileVariables, string originalText, DynamicQueryParameters parameters)
        {
            // Empty input gives null, not an empty string, and GetDataTable then runs no query.
            if (string.IsNullOrEmpty(originalText))
            {
                return null;
            }

            var converter = new DashboardVariableToDefaultValueConverter(connector);

            if (tileVariables != null)
            {
                // Tile variables are handled first and each one works on the text left by the
                // previous one. Placeholders they replace are no longer present for the dashboard
                // and all-variable passes below.
                originalText = tileVariables.Aggregate(originalText, 
                    (currentText, current) =>
                    {
                        // Multi-select variables go through the list formatting, one variable at a
                        // time.
                        if (current.IsMultiSelect)
                        {
                            return DatabaseHelper.ParseMultiSelectVariables(currentText, new[] { current }, converter);
                        }

                        var value = current.Value ?? converter.Convert(current.DefaultValue, null, null, null) ?? string.Empty;

                        if (value is string)
                        {
                            // Text values, including the empty-string fallback, are sent to the
                            // parameter helper. It inlines an empty value and turns any other
                            // value into a parameter.
                            return DatabaseHelper.ReplaceVariableWithParameter(currentText, current.Name, value, parameters);
                        }

                        if (value is DateTime dateTimeValue)
                        {
                            // Dates are written in ISO form without a time, such as 2024-03-05 for
                            // the fifth of March.
                            value = dateTimeValue.ToString("yyyy-MM-dd");
                        }

                        if (value is IEnumerable<string> list)
                        {
                            // Gives 'a','b' with no parentheses for two or more items, 'a' for one
                            // item and '' for an empty list, with embedded quotes doubled.
                            value = list.Count() > 1 ? $"'{string.Join("','", list.Select(s => s?.Replace("'", "''")))}'" : $"'{string.Join("", list.Select(s => s?.Replace("'", "''")))}'";
                        }

                        return currentText.Replace($"[[{current.Name}]]", $"{value}");
                    }
                );
            }

            if (dashboardVariables != null)
            {
                // Only dashboard variables that have a value take part, and each value is turned
                // into a parameter or written inline.
                originalText = dashboardVariables
                    .Where(x => x.Value != null).Aggregate(originalText,
                        (currentText, current) => DatabaseHelper.ReplaceVariableWithParameter(currentText, current.Name, current.Value, parameters)
                    );
            }

            if (allVariables != null)
            {

                // Variables with a value are resolved first, so that only the placeholders still
                // open are filled with DefaultValue by the next pass.
                originalText = allVariables
                    .Where(x => x.Value != null).Aggregate(originalText,
                        (currentText, current) => DatabaseHelper.ReplaceVariableWithParameter(currentText, current.Name, current.Value, parameters)
                    );

                // Any placeholder of a known variable that is still open gets the default value
                // inline. A null default removes the placeholder.
                originalText = allVariables.Aggregate(originalText,
                    (currentText, current) => currentText.Replace($"[[{current.Name}]]", $"{current.DefaultValue}")
                );
            }

            return originalText;
        }

        /// <summary>
        /// Returns the names between [[ and ]] in order of first appearance, without duplicates.
        /// For example, a [[X]] b [[Y]] [[X]] gives X and Y.
        /// </summary>
        public static List<string> GetVariablesFromSqlString(string sqlText)
        {
            var result = new List<string>();

            var index = -1;
            var lastLoc = new List<int>();
            // Each search starts after the last closing marker, so the text of one placeholder is
            // never scanned twice.
            while ((index = sqlText.IndexOf("[[", index + 1, StringComparison.Ordinal)) != -1)
            {
                var end = sqlText.IndexOf("]]", index + 2, StringComparison.Ordinal);
                // An opening marker with no closing marker after it ends the scan, and later text
                // is ignored.
                if (end == -1) break;
                lastLoc.Add(index);
                lastLoc.Add(end);
                index = end;
            }

            // Positions are stored as opening and closing pairs, so each step of two reads one
            // placeholder body.
            for (var i = 0; i < lastLoc.Count - 1; i += 2)
            {
                result.Add(sqlText.Substring(lastLoc[i] + 2, lastLoc[i + 1] - lastLoc[i] - 2));
            }

            return result.Distinct().ToList();
        }

        private static string ExtractBetweenMarkers(string text)
        {
            // Only an ORDER BY after the first character counts. The 9 skipped characters are the
            // keyword and one following character, so SELECT * FROM T ORDER BY Name gives Name.
            if (text.IndexOf("ORDER BY", StringComparison.Ordinal) > 0)
            {
                return text.Substring(text.IndexOf("ORDER BY", StringComparison.Ordinal) + 9, text.Length - text.IndexOf("ORDER BY", StringComparison.Ordinal) - 9);
            }

            return text;
        }

        private static async Task<IEnumerable<FilterType>> GetFilterTypesAsync(IServerConnector connector, string objectName)
        {
            // The ID column's type decides which comparisons are offered. With no ID column the
            // method returns null, not an empty list.
            var result = await connector.GetTableInfo(objectName, new string[] {"ID"});
            CField idCField;
            if (result.TryGetValue("ID", out idCField))
            {
                // Each enum name is rewritten as an operator by text replacement, so a name such
                // as GreaterEqual would become >= before it is mapped to a comparison.
                IEnumerable<FilterType> filterTypes = Enum.GetNames(typeof(FilterType))
                    .Select(x => x.Replace("Greater", ">").Replace("Less", "<")
                        .Replace("Equal", "=").Replace("Not", "!").Replace("LargerSign", "<>"))
                    .Select(x => cBuilder.GetFilterComparisonFromOperator(x))
                    .Where(x =>
                        idCField.Type != eFieldType.Char && idCField.Type != eFieldType.Date &&
                        idCField.Type != eFieldType.DateTime
                        || x != cFilterComparison.LargeSmallerThan)
                    .Select(x => x.ToFilterType())
                    .ToList();

                return filterTypes;
            }

            return null;
        }

        #endregion

        #region Static methods get data

        public static async Task<ServerConnectorDataTable> GetDataTable(GridViewModel viewModel)
        {
            // The result starts as an empty table, so text that resolves to nothing returns that
            // empty table, while missing SQL text returns null.
            ServerConnectorDataTable result = new ServerConnectorDataTable();
            var variableConverter = new DashboardVariableToDefaultValueConverter(viewModel.Connector);

            var sqlText = viewModel.TileModel.SqlText;
            var databaseObjectName = viewModel.TileModel.DatabaseObjectName;

            if (string.IsNullOrEmpty(sqlText)) return null;
            
            var orderBySqlText = string.Empty;
            var query = sqlText;
            // Get SqlOrderBy before Resolve Variables and remove it from sqlText
            if (query.IndexOf("ORDER BY", StringComparison.Ordinal) > 0)
            {
                // Takes everything after the keyword and one following character. For SELECT A
                // FROM T ORDER BY Name DESC this gives Name DESC, and the query keeps SELECT A
                // FROM T.
                orderBySqlText = query.Substring(query.IndexOf("ORDER BY", StringComparison.Ordinal) + 9,
                    query.Length - query.IndexOf("ORDER BY", StringComparison.Ordinal) - 9);
                orderBySqlText = $"{orderBySqlText.TrimStart()}";
                query = query.Substring(0, query.IndexOf("ORDER BY", StringComparison.Ordinal));
            }



            var queryParameters = new DynamicQueryParameters();
            // The tile's selectable variables are passed both as all variables and as tile
            // variables. All text parameters land in queryParameters, which the query below uses.
            var resolvedVariables = DatabaseHelper.ResolveVariablesInString(viewModel.Connector,
                viewModel.TileModel.SelectableVariables?.Select(x => x.Variable),
                viewModel.FilterViewModel.DashboardVariableViewModels,
                viewModel.TileModel.SelectableVariables?.Select(x => x.Variable), query, queryParameters);
            
            // When the delegates are enabled, the grid filter delegate runs first and the
            // filter-string delegate second. If FilterString is null, the text becomes null and no
            // query runs.
            if (viewModel.TileModel.IncludeGridAdvancedFilterString)
            {
                if (viewModel.GridFilterString?.Delegator != null)
                {
                    resolvedVariables = viewModel.GridFilterString?.Delegator(resolvedVariables);
                } 
                resolvedVariables = viewModel.FilterString?.Delegator(resolvedVariables);
            }

            if (viewModel.TileModel != null && resolvedVariables != null && resolvedVariables.Contains("INSERT_TABLE_NAME"))
            {
                // The marker is replaced with the tile's database object name, so one SQL text can
                // be used for any object.
                resolvedVariables = resolvedVariables.Replace("INSERT_TABLE_NAME", viewModel.TileModel.DatabaseObjectName);
            }

            if (viewModel.TileModel != null && orderBySqlText != string.Empty)
            {
                // Sort directions are removed, so Name DESC, Id becomes Name, Id and the order
                // clause always lists plain columns.
                orderBySqlText = orderBySqlText.Replace(" ASC", string.Empty).Replace(" DESC", string.Empty);
            }

            if (!string.IsNullOrEmpty(resolvedVariables))
            {
                // Removes the fixed filter markers that are still open after resolution, so they
                // do not reach the server.
                if (resolvedVariables.Contains("DA_FILTERNAME_DIMENSION_a.ACCOUNTTYPE"))
                {
                    resolvedVariables = resolvedVariables.Replace(
                        $"[[DA{Constants.FILTERNAME}_DIMENSION_a.ACCOUNTTYPE:]]", string.Empty);
                }

                if (resolvedVariables.Contains($"DA{Constants.FILTERNAME}ADV_0"))
                {
                    resolvedVariables = resolvedVariables.Replace($"[[DA{Constants.FILTERNAME}ADV_0:]]", string.Empty);
                }

                if (!string.IsNullOrEmpty(orderBySqlText))
                {
                    // Parameters for variables named in the order part are added to the same
                    // collection as the query's own parameters, and then the clause is
                    // re-attached.
                    queryParameters.AddRange(BuildQueryParameters(
                        viewModel.TileModel.SelectableVariables?.Select(x => x.Variable),
                        DatabaseHelper.GetVariablesFromSqlString(orderBySqlText), variableConverter));
                    resolvedVariables = $"{resolvedVariables} ORDER BY {orderBySqlText}";
                }

                // With caching on, the tile's FirstName is passed along with the query. Otherwise
                // caching is turned off explicitly for this call.
                if (viewModel.TileModel.UseCaching)
                {
                    result = await viewModel.Connector.ExecuteSqlAsync(resolvedVariables, queryParameters, true,
                        viewModel.TileModel.FirstName);
                }
                else
                {
                    result = await viewModel.Connector.ExecuteSqlAsync(resolvedVariables, queryParameters, cachingEnabled:false);
                }

                if (result != null)
                {
                    // The table records which database object it came from, using the name read
                    // before resolution.
                    result.DatabaseObjectName = databaseObjectName;
                }

                result?.FillSchemaTable(result);
            }

            return result;
        }

        /// <summary>
        /// Returns the design whose name matches listDesignName, or, when no name is given, the
        /// design marked as default.
        /// </summary>
        public static async Task<SettingObjectModel> GetListDesign(string databaseName, string listDesignName = null)
        {
            var setting = new SettingObjectModel();
            var connector = Constants.CENTRALSERVERCONNECTOR;
            var result = await connector.ExecuteSqlAsync("SELECT LISTDESIGNNAME, LISTDESIGNSETTINGS, ID, DEFAULT_LIST FROM NBSS_LISTDESIGN WHERE NBSS_DASHBOARDGUID = @ID AND DATABASEOBJECTID=@DATABASE", new DynamicQueryParameters
            {
                new DynamicQueryParameter(databaseName, "ID"), new DynamicQueryParameter(connector.GetTableInfo(databaseName).GetAwaiter().GetResult()["ID"].Value, "DATABASE")
            });
            // Each row overwrites setting before it is checked. So if no row matches, the last row
            // is returned, and if there are no rows, an empty model is returned.
            foreach (var row in result.Rows)
            {

                setting = new SettingObjectModel(row["LISTDESIGNSETTINGS"].ToString())
                {
                    SettingName = row["LISTDESIGNNAME"].ToString(),
                    SettingId = Convert.ToInt32(row["ID"])
                };
                    
                if (listDesignName != null
                    ? row["LISTDESIGNNAME"].ToString() == listDesignName
                    : row.ContainsKey("DEFAULT_LIST") && (int) row["DEFAULT_LIST"] != 0)
                {
                    break;
                }
            }

            return setting;
        }

        public static async Task<IEnumerable<Tuple<string, string>>> GetAvailableDashboardNames()
        {
            // Each tuple holds GUID first and NAME second.
            return (await Constants.CENTRALSERVERCONNECTOR.ExecuteSqlAsync("SELECT GUID, NAME, NUMBER FROM NBSS_DASHBOARD")).Rows.Select(x => new Tuple<string, string>(x["GUID"].ToString(), x["NAME"].ToString()));
        } 

        public static async Task<IEnumerable<string>> GetDatabaseObjectGroupGuids()
        {
            // When offline, a single fixed group GUID is returned instead of server data.
            if (!Constants.CENTRALSERVERCONNECTOR.IsOnline)
            {
                return new[] { "NOP3DF48-B4AD-47FF-B781-88B45A419999" };
            }

            var result = await Constants.CENTRALSERVERCONNECTOR.ExecuteSqlAsync("SELECT DISTINCT GUID FROM NBSS_OBJECTGROUP WHERE HIDDEN=0", new DynamicQueryParameters(), true);
            return result.Rows.Select(x => x["GUID"].ToString());
        }

        public static async Task<IEnumerable<string>> GetDatabaseObjectGroupNames()
        {
            if (!Constants.CENTRALSERVERCONNECTOR.IsOnline)
            {
                // The offline fallback is a single fixed group name, matching the fixed GUID of
                // the other readers.
                return new[] { "Zugehörige Objekte" };
            }

            var result = await Constants.CENTRALSERVERCONNECTOR.ExecuteSqlAsync("SELECT DISTINCT NAME FROM NBSS_OBJECTGROUP WHERE HIDDEN=0", new DynamicQueryParameters(), true);
            return result.Rows.Select(x => x["NAME"].ToString());
        }

        public static async Task<IEnumerable<Tuple<string, string>>> GetDatabaseObjectGroups()
        {
            if (!Constants.CENTRALSERVERCONNECTOR.IsOnline)
            {
                // The offline pair uses the same GUID and name as the two readers above, in GUID,
                // NAME order.
                return new List<Tuple<string, string>> {new Tuple<string, string>("NOP3DF48-B4AD-47FF-B781-88B45A419999", "Zugehörige Objekte")};
            }

            var result = await Constants.CENTRALSERVERCONNECTOR.ExecuteSqlAsync("SELECT DISTINCT NAME, GUID FROM NBSS_OBJECTGROUP WHERE HIDDEN=0", new DynamicQueryParameters(), true);
            return result.Rows.Select(x => new Tuple<string, string>( x["GUID"].ToString(), x["NAME"].ToString()));
        }

        public static async Task<IEnumerable<KeyValuePair<string, List<DatabaseObjectWithGroupModel>>>> GetDatabaseObjectsGrouped(IServerConnector connector, bool fullTableOnlyIfOffline = true, bool groupItemsOrdered = true, bool emptyGroupsAllowed = false)
        {
            LogEx.LogEnterMethod(MethodInfo.GetCurrentMethod());

            var result = new Dictionary<string, List<DatabaseObjectWithGroupModel>>();

            // The first group GUID becomes the home of objects that list no group, and also of the
            // empty group that emptyGroupsAllowed adds.
            var defaultGroupGuid = (await DatabaseHelper.GetDatabaseObjectGroupGuids()).FirstOrDefault();
            if (!connector.IsOffline)
            {
                var databaseResult = await Constants.CENTRALSERVERCONNECTOR.ExecuteSqlAsync("SELECT DISTINCT (NAME), GUID, TABLE_OBJECTTYPE, OBJECTGROUPGUIDS, TABLENAME FROM NBSS_DATABASEOBJECT WHERE HIDDEN=0", new DynamicQueryParameters(), true);


                // Adding the empty default group makes the result non-empty, so the table fallback
                // below is then skipped.
                if (emptyGroupsAllowed)
                {
                    result.Add(defaultGroupGuid, new List<DatabaseObjectWithGroupModel>());
                }

                foreach (var row in databaseResult.Rows)
                {
                    var databaseColumnModel = new DatabaseObjectWithGroupModel();
                    var name = row["NAME"] as string ?? row["NAME"]?.ToString();
                    databaseColumnModel.Caption = name;
                    // Rows with an empty table name are skipped and appear in no group.
                    if (!string.IsNullOrEmpty(row["TABLENAME"].ToString()))
                    {
                        databaseColumnModel.Name = row["TABLENAME"] as string ??
                                                                 row["TABLENAME"]?.ToString();

                        // Group GUIDs are stored as a JSON list. A database null or an empty list
                        // sends the object to the default group.
                        var groupGuids = row["OBJECTGROUPGUIDS"] is DBNull ? null : JsonHelper.FromJson<List<string>>(row["OBJECTGROUPGUIDS"].ToString());
                        if (groupGuids?.Count > 0)
                        {
                            // The same model instance is added to every group it lists, so a
                            // change to it shows up in all of them.
                            foreach (var group in groupGuids)
                            {
                                if (!result.Keys.Contains(group))
                                {
                                    result.Add(group, new List<DatabaseObjectWithGroupModel>
                                    {
                                        databaseColumnModel
                                    });
                                }
                                else
                                {
                                    result[group].Add(databaseColumnModel);
                                }
                            }
                        }
                        else
                        {
                            if (result.ContainsKey(defaultGroupGuid))
                            {
                                result[defaultGroupGuid].Add(databaseColumnModel);
                            }
                            else
                            {
                                result.Add(defaultGroupGuid, new List<DatabaseObjectWithGroupModel>
                                {
                                    databaseColumnModel
                                });
                            }
                        }
                    }
                }

                if (groupItemsOrdered)
                {
                    foreach (var item in result)
                    {
                        // Each group's list is replaced with a copy sorted by caption.
                        result[item.Key] = item.Value.OrderBy(x => x.Caption).ToList();
                    }
                }


                // If the server returned no usable objects, every table on the central connector
                // is listed under the fixed group, with captions from GetBeautyName.
                if (!result.Any())
                {
                    result.Add("NOP3DF48-B4AD-47FF-B781-88B45A419999", new List<DatabaseObjectWithGroupModel>());
                    var installedTables = Constants.CENTRALSERVERCONNECTOR.EnumerateTables();
                    foreach (var item in installedTables)
                    {
                        var databaseColumnModel = new DatabaseObjectWithGroupModel();
                        databaseColumnModel.Caption = IOHelper.GetBeautyName(item);
                        databaseColumnModel.Name = item;
                        if (result.ContainsKey("NOP3DF48-B4AD-47FF-B781-88B45A419999"))
                        {
                            result["NOP3DF48-B4AD-47FF-B781-88B45A419999"].Add(databaseColumnModel);
                        }
                        else
                        {
                            result.Add("NOP3DF48-B4AD-47FF-B781-88B45A419999", new List<DatabaseObjectWithGroupModel>
                            {
                                databaseColumnModel
                            });
                        }
                    }
                }
            }
            else
            {
                // When offline, the table list under the fixed group is the whole result, and the
                // server query is never made.
                result.Add("NOP3DF48-B4AD-47FF-B781-88B45A419999", new List<DatabaseObjectWithGroupModel>());
                var installedTables = Constants.CENTRALSERVERCONNECTOR.EnumerateTables();
                foreach (var item in installedTables)
                {
                    var databaseColumnModel = new DatabaseObjectWithGroupModel();
                    databaseColumnModel.Caption = IOHelper.GetBeautyName(item);
                    databaseColumnModel.Name = item;
                    if (result.ContainsKey("NOP3DF48-B4AD-47FF-B781-88B45A419999"))
                    {
                        result["NOP3DF48-B4AD-47FF-B781-88B45A419999"].Add(databaseColumnModel);
                    }
                    else
                    {
                        result.Add("NOP3DF48-B4AD-47FF-B781-88B45A419999", new List<DatabaseObjectWithGroupModel>
                            {
                                databaseColumnModel
                            });
                    }
                }
            }

            return result;
        }

        #endregion
    }

}
