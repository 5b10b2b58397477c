/*
 * Turns a report tile's variable definitions into editable dashboard variable view models, and
 * builds an empty data table from the tile's field definitions. CreateDashboardVariable first
 * calls CreateDashboardVariableModel to resolve the starting value and control type, then picks
 * one of three outcomes: keep the field type's control, use a selection box bound to a table
 * field, or fall back to a text box. These methods read the shared Tile, Tiles and ServerConnector
 * members of the view model. InitializeVariables resets values to their defaults before variables
 * are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report
{
    public partial class ReportViewModel: ModelBase
    {
        public IEnumerable<DashboardVariableWithValueViewModel> DashboardVariables { get; set; }

        /// <summary>
        /// Field definitions come from FieldModels when it has entries; TileFieldModels is used
        /// only otherwise. FieldModels entries become untyped Text fields with no caption. If both
        /// lists are null or empty, the table has no fields.
        /// </summary>
        private ServerConnectorDataTable BuildFieldDataTable()
        {
            var fields = new cFields();
            var fieldNames = new cFieldNames();
            if (Tile.FieldModels != null && Tile.FieldModels.Count > 0)
            {
                foreach (var fieldModel in Tile.FieldModels)
                {
                    var field = fields.Add(fieldModel.Name);
                    field.FieldType = eFieldType.Text;
                    fieldNames.Add(fieldModel.Name);
                }
            }
            else if (Tile.TileFieldModels != null && Tile.TileFieldModels.Count > 0)
            {
                foreach (var tileFieldModel in Tile.TileFieldModels)
                {
                    var field = fields.Add(tileFieldModel.Name);
                    field.FieldType = tileFieldModel.FieldType;
                    field.Caption = tileFieldModel.Caption;
                    fieldNames.Add(tileFieldModel.Name);
                }
            }

            var dataTable = new ServerConnectorDataTable(ServerConnector, "", fieldNames);
            dataTable.Fields = fields;
            dataTable.FieldNames = fieldNames;
            // LoadedAt is stamped with local time, not UTC.
            dataTable.LoadedAt = DateTime.Now;
            return dataTable;
        }

        private async Task OpenReportListWithFilledVariableValues()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Overwrites every Value with its DefaultValue, even when the default is null. A null list
        /// throws.
        /// </summary>
        private void InitializeVariables(List<VariableModel> variables)
        {
            foreach (var variable in variables)
            {
                variable.Value = variable.DefaultValue;
            }
        }

        private DashboardVariableWithValueViewModel CreateDashboardVariable(VariableModel variable)
        {
            var dashboardVariable = CreateDashboardVariableModel(variable);
            // A valid field type returns here, so the Source-based selection box below applies
            // only to variables whose field type is Invalid.
            if (dashboardVariable.FieldType.Type != eFieldType.Invalid)
            {
                // Bool editors are rewrapped so the model carries the variable's own field type
                // and current value, with no table name.
                if (dashboardVariable.ControlType.Type == ControlType.BoolEditor)
                {
                    dashboardVariable = new DashboardVariableWithValueModel(dashboardVariable, new VariableWithValueParametersWrapper
                    {
                        FieldType = variable.FieldType,
                        Value = dashboardVariable.Value,
                        FieldName = string.Empty
                    });
                }

                return new DashboardVariableWithValueViewModel(new VariableViewModelParametersWrapper
                {
                    Connector = ServerConnector,
                    DashboardVariableWithValueModel = dashboardVariable
                });
            }

            // Source must contain exactly one dot. For example, "Orders.Status" splits into two
            // parts: table "Orders" and field "Status". "Orders" (one part) or "a.b.c" (three
            // parts) skips this branch and gets a text box.
            if (!string.IsNullOrEmpty(variable.Source) && variable.Source.Split('.', StringSplitOptions.None).Length == 2)
            {
                var tableName = variable.Source.Split('.', StringSplitOptions.None)[0];
                var fieldName = variable.Source.Split('.', StringSplitOptions.None)[1];
                dashboardVariable = new DashboardVariableWithValueModel(dashboardVariable, new VariableWithValueParametersWrapper
                {
                    FieldType = variable.FieldType,
                    Value = dashboardVariable.Value,
                    TableName = tableName,
                    FieldName = fieldName
                });
                dashboardVariable.Field = new cField(fieldName);
                dashboardVariable.ControlType = new ControlTypeWrapper
                {
                    Type = ControlType.SelectionBox
                };

                bool isFilterVariable = false;
                // For database-object tiles, a variable counts as a filter variable when any
                // comparison in the tile's filter has a value whose string form equals
                // filterValue. Other tile sources use the flag stored on the variable.
                if ((ListTileSource)Tile.Source == ListTileSource.DatabaseObject)
                {
                    var filterValue = "" + variable.Name + "";
                    isFilterVariable = Tile.Filter.Comparisons.Exists(comparison => comparison.Value?.ToString() == filterValue);
                }
                else
                {
                    isFilterVariable = variable.IsFilterVariable;
                }

                var viewModel = new DashboardVariableWithValueViewModel(new VariableViewModelParametersWrapper
                {
                    Connector = ServerConnector,
                    DashboardVariableWithValueModel = dashboardVariable,
                    Field = new cField(fieldName),
                    TableName = tableName,
                    IsFilterVariable = isFilterVariable,
                    Tiles = Tiles
                });
                viewModel.DashboardVariableWithValueModel = dashboardVariable;
                return viewModel;
            }

            // Fallback for an invalid field type with no usable Source: a plain text box.
            dashboardVariable.ControlType = new ControlTypeWrapper
            {
                Type = ControlType.TextBox
            };
            return new DashboardVariableWithValueViewModel(new VariableViewModelParametersWrapper
            {
                Connector = ServerConnector,
                DashboardVariableWithValueModel = dashboardVariable
            });
        }

        /// <summary>
        /// The value comes from Value, falling back to DefaultValue. The control defaults to the
        /// first entry of the field type's ControlTypes, and First throws if that list is empty.
        /// </summary>
        private DashboardVariableWithValueModel CreateDashboardVariableModel(VariableModel variable)
        {
            var value = variable.Value ?? variable.DefaultValue;
            var controlTypeWrapper = variable.FieldType.ControlTypes.First();
            if (variable.FieldType.Type == eFieldType.Text)
            {
                controlTypeWrapper = new ControlTypeWrapper
                {
                    Type = ControlType.TextBox
                };
                // Text variables never carry a null value.
                value = value ?? string.Empty;
            }
            else if (variable.FieldType.Type == eFieldType.DateTime || variable.FieldType.Type == eFieldType.Date)
            {
                // Only string values are parsed, with DateTime.TryParse using the current culture.
                // An unparsable string stays a string, and a value that is already a DateTime
                // passes through unchanged.
                var text = value as string;
                if (text != null && DateTime.TryParse(text, out var date))
                {
                    value = date;
                }
            }

            return new DashboardVariableWithValueModel
            {
                Value = value,
                DisplayName = "" + variable.Name,
                Name = variable.Name,
                FieldType = variable.FieldType,
                ControlType = controlTypeWrapper
            };
        }
    }
}
