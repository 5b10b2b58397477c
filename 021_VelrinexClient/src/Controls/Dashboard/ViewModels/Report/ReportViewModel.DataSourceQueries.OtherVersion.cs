/*
 * Runs a report's data queries against the server by building a filter, SQL text or Lua script
 * from the variables the user has currently selected. LoadListDesign loads the report's GUI filter
 * and fills filterElementMapping, which links filter-element variables to the comparison IDs they
 * drive. GetDatabaseObjectDataTable then reads that mapping and SelectedVariables to append one
 * comparison per matched filter element before requesting the tile data. RunSql and RunLuaScript
 * instead replace variable tokens in free text, quoting values with SQL or Lua escaping
 * respectively, and send the result to the connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Controls.PivotGrid;
using System.Collections;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Types;
using Velrinex.Database;
using Velrinex.Client.Common.Utils;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows;
using Velrinex.Client.Common.Dashboard;
using System.Windows.Controls;
using Newtonsoft.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Controls.Dashboard.Models;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report
{
    public partial class ReportViewModel : ModelBase
    {
        protected async Task<ServerConnectorDataTable> GetDatabaseObjectDataTable(IServerConnector connector, FinalFilterWithVariablesModel filter, TimeSpan timeout)
        {
            #region prepare variables, wrapper-objects, etc.
            Func<cFilterComparison, object> loadInDynamicVariables = glf => glf.DynamicVariable;
            // Matches comparisons that carry nothing: a blank or whitespace field name, no nested
            // comparisons and no conjunction. IsEmpty and IsNotEmpty are exempt because they need
            // no value, so a row with FieldName "  ", Filter null, Conjunction NONE and Equals is
            // dropped, while the same row with IsEmpty is kept.
            Predicate<cFilterComparison> removeNotNecessary = c => 
                (c.FieldName == null 
                    || c.FieldName.Trim() == String.Empty) 
                && (c.Filter == null 
                    || c.Filter.Comparisons.Count == 0) 
                && c.Conjunction == eFieldConjunction.NONE 
                && c.Comparison != eFieldComparison.IsEmpty 
                && c.Comparison != eFieldComparison.IsNotEmpty;

            // Works on a copy so that RemoveAll and the later AddRange leave filter.TableWhere
            // itself unchanged.
            List<cFilterComparison> selectList = new List<cFilterComparison>(filter.TableWhere);
            selectList.RemoveAll(removeNotNecessary);
            
            // Only the first table starter is checked; if its dynamic variable has a selected
            // value, that value's string becomes the starter's Expression before SetExpression
            // runs. This writes into the passed filter object, not into a copy.
            if (filter.TableStarter is not null 
                && filter.TableStarter[0] is not null
                && (object)filter.TableStarter[0].DynamicVariable is not null
                && this.SelectedVariables.ContainsKey(filter.TableStarter[0].DynamicVariable.BaseTagName))
            {
                filter.TableStarter[0].Expression = this.SelectedVariables[filter.TableStarter[0].DynamicVariable.BaseTagName].ToString();
                loadInDynamicVariables(filter.TableStarter[0]);
                filter.TableStarter[0].SetExpression();
            }

            // Where is the same list instance as selectList, so AddRange below appends to the
            // copied and pruned comparisons.
            var Where = selectList;
            List<cFilterComparison> additionalWheres = new List<cFilterComparison>();

            // When filterElementMapping is null, no variable comparisons are added and only the
            // stored TableWhere rows are sent.
            if (filterElementMapping != null)
            {
                foreach (var map in filterElementMapping)
                {
                    var dV = map.Key.Variable;
                    if (SelectedVariables.ContainsKey(dV.BaseTagName))
                    {
                        // Picks the filter elements that belong to the main table or to one of its
                        // joins and whose ComparisonID is listed for this variable; each match
                        // yields its own comparison.
                        foreach (FilterElement item in filter.FilterElementsTree.GetItems(r => r.IsIn(filter.TableJoins) || r.Table == filter.Table, false).Where(r => map.Value.Contains(r.ComparisonID)))
                        {
                            cFilterComparison el = new cFilterComparison();
                            el.DynamicVariable = dV;
                            el.Comparison = item.Comparison;
                            el.PreDescription = item.Description.Before;
                            el.PostDescription = item.Description.After;

                            // Only Value and List variables get a ComparisonValue here; any other
                            // type still adds the comparison, with its value left unset.
                            switch (Convert.ToInt32(dV.Type))
                            {
                                case (int)eDashboardVariableType.Value:
                                    if (dV.ValueType == eDashboardVariableValueType.Text)
                                    {
                                        // Text values are wrapped in single quotes, and embedded
                                        // quotes are doubled, so O'Brien becomes 'O''Brien'.
                                        el.ComparisonValue = "'" + this.SelectedVariables[dV.BaseTagName].ToString().Replace("'", "''") + "'";
                                    } else
                                    {
                                        string rawValue = this.SelectedVariables[dV.BaseTagName].ToString();
                                        BigInteger number;
                                        // Non-text values are sent unquoted only if the trimmed
                                        // text parses as an integer: " 42 " becomes 42, while
                                        // "4.5" fails BigInteger parsing and is sent quoted as
                                        // '4.5'.
                                        if (BigInteger.TryParse(rawValue.Trim(), out number))
                                        {
                                            el.ComparisonValue = "" + number + "";
                                        } else
                                        {
                                            el.ComparisonValue = "'" + rawValue.Replace("'", "''") + "'";
                                        }
                                    }
                                    break;
                                case (int)eDashboardVariableType.List:
                                    IEnumerable<string> strArr;
                                    // List comparisons are also recorded in alwaysExpand, before
                                    // their value is built.
                                    alwaysExpand.Add(el);
                                    List<string> selectedValues = new List<string>();
                                    // For server-backed lists, the selected value is a
                                    // TranslationId; the ID of the matching entry in the
                                    // variable's Source is what gets quoted into the list.
                                    if (map.Key.UsesServer)
                                    {
                                        string name = this.SelectedVariables[dV.BaseTagName].ToString();
                                        var all = map.Key.Source.OfType<DashboardVariableWithValueModel>();
                                        var selected = all.Where(ddvv => ddvv.TranslationId == name).FirstOrDefault();
                                        selectedValues.Add("'" + ("" + selected.ID).Replace("'", "''") + "'");
                                    } else
                                    {
                                        // A plain string is an IEnumerable<char>, not
                                        // IEnumerable<string>, so it takes the Split(',') branch;
                                        // e.g. "a, b'c" yields ('a','b''c') after trimming and
                                        // quote doubling.
                                        if ((strArr = this.SelectedVariables[dV.BaseTagName] as IEnumerable<string>) == null)
                                        {
                                            strArr = this.SelectedVariables[dV.BaseTagName].ToString().Split(',');
                                        }
                                        selectedValues = strArr.Select(r => "'" + r.Trim().Replace("'", "''") + "'").ToList();
                                    }
                                    // An empty selection produces "()".
                                    el.ComparisonValue = "(" + string.Join(",", selectedValues) + ")";
                                    break;
                            }

                            additionalWheres.Add(el);
                        }
                    }
                }
            }

            Where.AddRange(additionalWheres);
            #endregion


            // Tile fields whose Type is ChartAxis.TABLE are excluded from the requested columns.
            return await connector.GetTileValue(null, filter.Table.ID, filter.TileFieldsForTable.Where(r => r.Type != ChartAxis.TABLE).ToList(),
                                                                                    filter.Template?.Table?.ID, null, null,
                                                                                    Where,
                                                                                    filter.TableGroupBy,
                                                                                    filter.TableSort,
                                                                                    filter.TableJoins,
                                                                                    onlyListTable: filter.OnlyListTemplate,
                                                                                    timeout: timeout,
                                                                                    specialTableFieldName: false);
        }

        protected async Task<FinalFilterWithVariablesModel> LoadListDesign(IServerConnector connector)
        {
            // The design is reloaded from the server for this report's ID on every call, so the
            // mapping rebuilt below always matches the latest filter.
            var filter = await connector.LoadGuiFilter(null, ID);

            // The predicate accepts every item; only items that are DashboardVariableModelExtended
            // are kept.
            var variablesTree = filter.FilterElementsTree.GetItems(r => true, true).OfType<DashboardVariableModelExtended>();

            filterElementMapping = new Dictionary<DashboardVariableModel, List<string>>();

            foreach (var variable in variablesTree)
            {
                var dVariable = variable.Variable;
                // Only variables whose BaseTagName starts with the filter-element tag prefix are
                // mapped. Dictionary.Add throws ArgumentException if the same variable appears
                // twice.
                if (dVariable.BaseTagName.StartsWith(DashboardVNames.Tag.FilterElement))
                {
                    filterElementMapping.Add(dVariable, variable.ComparisonIDs);
                }
            }

            // The as-cast yields null if the loaded filter is not a FinalFilterWithVariablesModel.
            return filter as FinalFilterWithVariablesModel;
        }

        protected async Task<ServerConnectorDataTable> RunSql(IServerConnector connector, string sqlText, TimeSpan timeout)
        {
            ServerConnectorDataTable result;
            #region prepare sql command
            var sqlTextToUse = getReplacementPattern().PrepareMatcher(sqlText).ReplaceAll((matcher) =>
            {
                // Each token is matched exactly against the BaseTagName of the selected variables;
                // the replacement value comes from the matched Variable itself.
                Mutable<Variable>? variable = new Mutable<Variable>(SelectedVariables.Keys.Where(r => r.BaseTagName == matcher.Group()).FirstOrDefault()?.Variable);
                if (variable.Value is not null)
                {
                    if (variable.Value.Type == eDashboardVariableType.Conditional
                        && variable.Value is DashboardVariableModelWithConditions dvmwc)
                    {
                        // CheckConditionsValue must be set from the current selection before
                        // ConditionalVariable is read, because the conditional variable then
                        // stands in for the original in the checks below.
                        dvmwc.CheckConditionsValue = this.SelectedVariables[dvmwc];
                        variable.Value = dvmwc.ConditionalVariable;
                    }
                    
                    if (variable.Value.Type == eDashboardVariableType.Value)
                    {
                        var dVWV = variable.Value.Value;
                        if (variable.Value.ValueType == eDashboardVariableValueType.Text)
                        {
                            // SQL quoting, as in GetDatabaseObjectDataTable: single quotes are
                            // doubled inside the quoted string.
                            return new Mutable<string>("'" + dVWV?.Replace("'", "''") + "'");
                        } else
                        {
                            BigInteger nr;
                            if (BigInteger.TryParse(dVWV?.Trim(), out nr))
                            {
                                return new Mutable<string>("" + nr + "");
                            } else
                            {
                                return new Mutable<string>("'" + dVWV?.Replace("'", "''") + "'");
                            }
                        }
                    }
                    
                    // Database-object variables are replaced with the quoted ID of the entry that
                    // getDashboardVariableWithValueModelForDataBaseObject returns; nothing is
                    // substituted when it returns null.
                    if (variable.Value.Type == eDashboardVariableType.DatabaseObjectConfiguration)
                    {
                        var dvWv = getDashboardVariableWithValueModelForDataBaseObject(variable.Value) as DashboardVariableWithValueModel;
                        if ((object)dvWv != null)
                        {
                            return new Mutable<string>("'" + ("" + dvWv.ID).Replace("'", "''") + "'");
                        }
                    }
                }

                // When the whole SQL text is nothing but this token, the selected value is
                // inserted raw and unquoted; the BaseTagName lookup is case-insensitive.
                if (sqlText == matcher.Group())
                {
                    return new Mutable<string>("" + this.SelectedVariables.Where(r => r.Key.BaseTagName.ToLower() == matcher.Group().ToLower()).First().Value + "");
                }

                return null;
            });
            #endregion

            // The command is logged after substitution, so the log shows the text that is actually
            // executed.
            ResultLogger.AddCommand(sqlTextToUse);
            result = await connector.GetSqlResult(null, sqlTextToUse,
                                                  timeout: timeout);
            
            return result;
        }

        public async Task<T> RunLuaScript<T>(IServerConnector connector, string luaScript) where T : class
        {
            #region prepare sql command
            // Tokens are found with VARIABLE_PATTERN, unlike RunSql, which uses
            // getReplacementPattern().
            Pattern p = new Pattern(VARIABLE_PATTERN);

            var luaTextToUse = p.PrepareMatcher(luaScript).ReplaceAll((matcher) =>
            {
                Mutable<Variable>? variable = new Mutable<Variable>(SelectedVariables.Keys.Where(r => r.BaseTagName == matcher.Group()).FirstOrDefault()?.Variable);
                if (variable.Value is not null)
                {
                    if (variable.Value.Type == eDashboardVariableType.Conditional
                        && variable.Value is DashboardVariableModelWithConditions dvmwc)
                    {
                        dvmwc.CheckConditionsValue = this.SelectedVariables[dvmwc];
                        variable.Value = dvmwc.ConditionalVariable;
                    }
                    
                    if (variable.Value.Type == eDashboardVariableType.Value)
                    {
                        var dVWV = variable.Value.Value;
                        if (variable.Value.ValueType == eDashboardVariableValueType.Text)
                        {
                            // Lua escaping: backslashes are doubled first and quotes escaped
                            // second. For a'b this gives 'a\'b'; in the reverse order the
                            // backslash added before the quote would itself be doubled into a\\'b,
                            // and the string would end at that quote.
                            return new Mutable<string>("'" + dVWV?.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
                        } else
                        {
                            BigInteger nr;
                            if (BigInteger.TryParse(dVWV?.Trim(), out nr))
                            {
                                return new Mutable<string>("" + nr + "");
                            } else
                            {
                                return new Mutable<string>("'" + dVWV?.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
                            }
                        }
                    }
                    
                    if (variable.Value.Type == eDashboardVariableType.DatabaseObjectConfiguration)
                    {
                        var dvWv = getDashboardVariableWithValueModelForDataBaseObject(variable.Value) as DashboardVariableWithValueModel;
                        if ((object)dvWv != null)
                        {
                            return new Mutable<string>("'" + ("" + dvWv.ID).Replace("\\", "\\\\").Replace("'", "\\'") + "'");
                        }
                    }
                }

                // This path has no whole-text fallback as in RunSql, so tokens with no matching
                // selected variable get no value from this method.
                return null;
            });
            #endregion


            // The script runs with a null timeout, whereas the SQL and tile queries pass one
            // through.
            return await connector.RunLua<T>(luaTextToUse, timeout: null);
        }

    }
}
