/*
 * View model for editing one report's settings. Most properties read and write straight through to
 * the ReportModel it holds and raise a change notification. Assigning ReportModel builds the field
 * filter view model from the connector, database object, filter and variables, so Connector should
 * be set first, and ReportModel must be set before any pass-through property is used. Two commands
 * derive the output columns, one by running the report's Lua script and one by analysing its SQL
 * text. Both keep the formatting of columns whose name survives and report the outcome through
 * LuaIcon or SqlIcon. The selected database fields sit in an observable collection, and every
 * change to it is written back to the model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua.Utilities;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.ReportModels;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Version_2.Dashboard.SettingsBar.ReportSettings;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.Utility.Helpers;
using Velrinex.Client.Controls.Dashboard.Factory;
using Velrinex.Database;
using Newtonsoft.Json;
using RelayCommand = Velrinex.Client.Common.Utility.RelayCommand;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public class ReportSettingsViewModel : ModelBase
    {
        /// <summary>
        /// Kept apart from privParent; only Parent is handed to the Lua runner in RunLuaScript.
        /// </summary>
        private IParent privParentObject;
        private IParent privParent;
        private MVMCollectionSyncher<VariableModel> privReportVariables;
        private ReportModel _mReportModels;
        /// <summary>
        /// Status flags for the two column loaders: null before any load, true after a successful
        /// load, false after empty script text or a failure.
        /// </summary>
        private bool? privSqlIcon;
        private bool? privLuaIcon;
        private object _mSelectedField;
        private bool _mEditFilter;
        private TileFieldFilterViewModel _mTileFieldFilter;
        private ObservableCollection<TileFieldViewModel> _mSelectedTileFields;
        private IServerConnector _mConnector;
        private RelayCommand _loadVariablesCommand;

        public IParent Parent
        {
            get => privParent;
            set => privParent = value;
        }

        public string Name
        {
            get => ReportModel.Name;
            set
            {
                ReportModel.Name = value;
                OnPropertyChanged();
            }
        }

        public string Caption
        {
            get => ReportModel.Caption;
            set
            {
                ReportModel.Caption = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<ListTileSourceWrapper> AvailableSourceSettingsWithoutNone
            => ListTileSourceWrapper.GetAllListSourceSettings();

        public IParent ParentObject
        {
            get => privParentObject;
            set => privParentObject = value;
        }

        public IEnumerable<ReportOutputWrapper> AvailableReportOutputs 
            => ReportOutputWrapper.GetAllReportOutputs();

        public ReportModel ReportModel
        {
            get => _mReportModels;
            set
            {
                _mReportModels = value;
                OnPropertyChanged();

                // The field is assigned directly rather than through TileFieldFilter, so no
                // TileFieldFilter notification is raised here. A report without a filter gets a
                // fresh cFilter, which is not stored back on the model. Reading ReportVariables
                // here creates the variables synchroniser if it does not exist yet.
                _mTileFieldFilter = new TileFieldFilterViewModel
                {
                    Connector = Connector,
                    SelectedDatabaseObject = SelectedDatabaseObject,
                    Filter = ReportModel.Filter ?? new cFilter(),
                    EditFilter = EditFilter,
                    ReadOnlyCaption = true,
                    FieldValuesReadOnly = true,
                    LocalVariables = ReportVariables.ToList()
                };
            }
        }

        public object OutputSettings
        {
            get => ReportModel.OutputSettings;
            set
            {
                // Values that are not an IEnumerable<object> are ignored. Because covariance does
                // not cover value types, a List<int> is ignored too, while a
                // List<ReportOutputWrapper> passes.
                if(value is not IEnumerable<object> objSource)
                    return;

                // Items of any other type are dropped, so [wrapper, "x"] stores a one-item list.
                var reportOutputs = objSource.OfType<ReportOutputWrapper>().ToList();
                ReportModel.OutputSettings = reportOutputs;
                OnPropertyChanged();
            }
        }

        public MVMCollectionSyncher<VariableModel> ReportVariables
        {
            // Created once from the model's variables on first read. It stays in use after a later
            // ReportModel assignment unless a new one is set.
            get => privReportVariables ??= new MVMCollectionSyncher<VariableModel>(ReportModel.ReportVariables);
            set
            {
                // Null is ignored, so the current synchroniser can never be cleared. The previous
                // one is disposed before it is replaced.
                if (value is null) return;
                privReportVariables?.Dispose();
                privReportVariables = value;
                OnPropertyChanged();
            }
        }

        public ListTileSourceWrapper ValueSource
        {
            get => ReportModel.ValueSource;
            set
            {
                ReportModel.ValueSource = value;
                OnPropertyChanged();
            }
        }

        public string SqlText
        {
            get => ReportModel.SqlText;
            set
            {
                ReportModel.SqlText = value;
                OnPropertyChanged();
            }
        }

        public bool? SqlIcon
        {
            get => privSqlIcon;
            set
            {
                privSqlIcon = value;
                OnPropertyChanged();
            }
        }

        public List<FieldModel> SqlFields
        {
            get => ReportModel.SqlFields;
            set
            {
                ReportModel.SqlFields = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<HorizontalAlignmentWrapper> AvailableHorizontalAlignments
            => HorizontalAlignmentWrapper.GetAvailableHorizontalAlignments();

        public string LuaText
        {
            get => ReportModel.LuaText;
            set
            {
                ReportModel.LuaText = value;
                OnPropertyChanged();
            }
        }

        public bool? LuaIcon
        {
            get => privLuaIcon;
            set
            {
                privLuaIcon = value;
                OnPropertyChanged();
            }
        }

        public List<FieldModel> LuaFields
        {
            get => ReportModel.LuaFields;
            set
            {
                ReportModel.LuaFields = value;
                OnPropertyChanged();
            }
        }

        public DatabaseObjectModel SelectedDatabaseObject
        {
            get => ReportModel.SelectedDatabaseObject;
            set
            {
                ReportModel.SelectedDatabaseObject = value;
                OnPropertyChanged();
                // TileFieldFilter is only created by the ReportModel setter, so ReportModel must
                // be assigned before this setter runs.
                TileFieldFilter.SelectedDatabaseObject = value;
                // Clearing fires the collection handler, which also empties the model's
                // SelectedDatabaseFields, because fields picked from the previous object no longer
                // apply.
                SelectedTileFields.Clear();
            }
        }

        public IServerConnector Connector
        {
            get => _mConnector;
            set
            {
                _mConnector = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new editor is built on every read and takes the connector current at that moment.
        /// </summary>
        public VariablesEditorViewModel VariablesEditorViewModel => new() { Connector = Connector };

        public object SelectedField
        {
            get => _mSelectedField;
            set
            {
                _mSelectedField = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<TileFieldViewModel> SelectedTileFields
        {
            get
            {
                // Built lazily on first read from whatever the model holds at that time.
                if (_mSelectedTileFields is not null) return _mSelectedTileFields;
                _mSelectedTileFields = new ObservableCollection<TileFieldViewModel>();
                if (ReportModel.SelectedDatabaseFields is not null)
                {
                    _mSelectedTileFields.AddRange(ReportModel.SelectedDatabaseFields.ToList().Select(m => TileFieldViewModelFactory.CreateTileFieldViewModel(m, Connector, SelectedDatabaseObject)));
                }
                // The handler is attached after the initial AddRange, so loading does not rewrite
                // the model. Any later add, remove or clear replaces the model's list with the
                // models of the current entries, in collection order.
                _mSelectedTileFields.CollectionChanged += (_, _) =>
                {
                    ReportModel.SelectedDatabaseFields = _mSelectedTileFields.Select(stf => stf.TileFieldModel).ToList();
                };
                return _mSelectedTileFields;
            }
        }

        public bool EditFilter
        {
            get => _mEditFilter;
            set
            {
                _mEditFilter = value;
                OnPropertyChanged();
            }
        }

        public TileFieldFilterViewModel TileFieldFilter
        {
            get => _mTileFieldFilter;
            set
            {
                _mTileFieldFilter = value;
                OnPropertyChanged();
            }
        }

        public RelayCommand LoadVariablesCommand
        {
            get => _loadVariablesCommand;
            set => _loadVariablesCommand = value;
        }

        /// <summary>
        /// Each of these command properties returns a new RelayCommand on every read, and each can
        /// always execute.
        /// </summary>
        public RelayCommand LoadLuaInformationsCommand => new(LoadLuaInformations, () => true);

        public RelayCommand LoadSqlInformationsCommand => new(LoadSqlInformations, () => true);

        public RelayCommand SelectDatabaseFieldCommand => new(SelectDatabaseField, () => true);

        public RelayCommand DeleteFieldCommand => new(DeleteField, () => true);

        private void DeleteField()
        {
            // Does nothing unless the current selection is a selected tile field, for example when
            // nothing is selected.
            if (SelectedField is not TileFieldViewModel field) return;

            SelectedTileFields.Remove(field);
        }

        public ReportSettingsViewModel()
        {
        }

        public async Task<T> RunLuaScript<T>(IServerConnector connector, string luaScript)
            where T : class
        {
            try
            {
                // The script path is the Lua script directory joined with the report caption. A
                // null caption makes Path.Combine throw, which ends in the catch below.
                var path = Path.Combine(LuaHelper.GetScriptDirectory(), ReportModel.Caption);

                return await LuaHelper.RunLuaScript<T>(connector, Parent, luaScript, path);
            }
            catch (Exception e)
            {
                // Errors are logged and turned into a null result, so callers must handle null
                // rather than an exception.
                this.LogException(e, e.Message, true, LogLevel.Error, "");
            }

            return null;
        }

        private async void LoadLuaInformations()
        {
            // Empty or null script text marks the Lua load as failed without running anything.
            if (string.IsNullOrEmpty(LuaText))
            {
                LuaIcon = false;
                return;
            }

            try
            {
                var result = await RunLuaScript<IListData>(Connector, LuaText);

                // A null result, which covers script errors already logged by RunLuaScript, leaves
                // LuaIcon and LuaFields as they were.
                if(result is null) return;

                // Both the name and the header come from the column caption. The name is the key
                // used to match earlier settings.
                var fields = result.Columns.Select(c => new FieldModel {Header = c.Caption, Name = c.Caption}).ToList();

                if (LuaFields is not null)
                {
                    foreach (var field in fields)
                    {
                        // Matching is by exact name. For example, an earlier field named "Total"
                        // with header "Sum" and width 80 hands both values to the new "Total"
                        // column. Earlier fields whose name no longer appears are dropped.
                        var existing = LuaFields.FirstOrDefault(luaf => luaf.Name == field.Name);
                        if (existing is null) continue;

                        field.Header = existing.Header;
                        field.FormatString = existing.FormatString;
                        field.HorizontalAlignment = existing.HorizontalAlignment;
                        field.Width = existing.Width;
                    }
                }

                LuaFields = fields.ToList();
                LuaIcon = true;
            }
            catch(Exception e)
            {
                // The method is async void, so every failure has to be handled here; nothing above
                // it can observe the exception.
                this.LogError("", e, "");
                LuaIcon = false;
            }
        }

        /// <summary>
        /// Nested handlers: the inner one logs and shows a failed analysis to the user, and the
        /// outer one catches anything thrown while doing that.
        /// </summary>
        private async void LoadSqlInformations()
        {
            try
            {
                if (string.IsNullOrEmpty(SqlText))
                {
                    SqlIcon = false;
                    return;
                }

                try
                {
                    // All dashboard variables are loaded and passed, together with the report's
                    // own variables, to the SQL analysis.
                    var variables = await DashboardVariableModel.GetAllVariables(Connector, "");
                    var result = await SqlQueryInformations.LoadInformations(
                        Connector, SqlText, variables, null, ReportVariables);

                    // Unlike the Lua path, the name comes from the field key and only the header
                    // comes from the caption. This lets a caption differ from the column name.
                    var fields = result.Fields.Select(f => new FieldModel
                    {
                        Header = f.Value.Caption,
                        Name = f.Key
                    }).ToList();

                    if (SqlFields is not null)
                    {
                        foreach (var field in fields)
                        {
                            // Merges earlier formatting by exact name, the same way as the Lua
                            // loader.
                            var existing = SqlFields.FirstOrDefault(sqlf => sqlf.Name == field.Name);
                            if (existing is null) continue;

                            field.Header = existing.Header;
                            field.FormatString = existing.FormatString;
                            field.HorizontalAlignment = existing.HorizontalAlignment;
                            field.Width = existing.Width;
                        }
                    }

                    SqlFields = fields.ToList();
                    SqlIcon = true;
                }
                catch (Exception e)
                {
                    this.LogError("", e, "");
                    SqlIcon = false;
                    VelrinexMessageBox.Show(e.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                }
            }
            catch (Exception e)
            {
                this.LogException(e, e.Message, true, LogLevel.Error, "");
            }
        }

        private void SelectDatabaseField(object parent)
        {
            // The command parameter must be a cField; anything else is ignored.
            if (parent is not cField db) return;

            var fields = SelectedTileFields;
            var column = new TileFieldViewModel
            {
                TileFieldModel = new TileFieldModel(db, SelectedTileFields.Count),
                Connector = Connector,
                BaseDatabaseObjectModel = SelectedDatabaseObject
            };

            // Adding goes through the collection handler, which writes the new field into the
            // model's SelectedDatabaseFields.
            fields.Add(column);
        }

        private bool _editMode;

        /// <summary>
        /// True when the settings of a report that is stored already are edited.
        /// </summary>
        public bool EditMode
        {
            get => _editMode;
            set
            {
                _editMode = value;
                OnPropertyChanged(nameof(EditMode));
            }
        }
    }
}
