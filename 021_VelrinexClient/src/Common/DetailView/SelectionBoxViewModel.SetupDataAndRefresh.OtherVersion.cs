/*
 * Prepares a selection box for a field and keeps its shown value current. Setup picks a data
 * table, applies the new field decorator and sets the label from the resulting field. It reloads
 * the database object, cache and record only when the field's value string differs from the one
 * seen before. The refresh methods either reload grid data or only recompute the displayed text,
 * depending on whether the box is an extended combo box.
 */
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DatabaseObjectPresenter;
using Velrinex.Client.Common.DetailView;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerExtensions;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.DetailView;

public partial class SelectionBoxViewModel : SelectionBoxViewModelBase, ISelectionBoxViewModelPlatformSpecificPatch
{
    #region Constants and Statics
    
    /// <summary>
    /// Each constant holds its own name as a string, via nameof, so bindings can refer to these
    /// names without typing string literals.
    /// </summary>
    public static class BindingNames
    {
        public const string DatabaseObject = nameof(DatabaseObject);
        public const string DataTable = nameof(DataTable);
        public const string DisplayedText = nameof(DisplayedText);
        public const string Field = nameof(Field);
        public const string FieldDataProvider = nameof(FieldDataProvider);
        public const string FieldDecorators = nameof(FieldDecorators);
        public const string GridViewModel = nameof(GridViewModel);
        public const string IsAddNewEnabled = nameof(IsAddNewEnabled);
        public const string IsDropDownEnabled = nameof(IsDropDownEnabled);
        public const string IsClearValueEnabled = nameof(IsClearValueEnabled);
        public const string IsExtendedComboBox = nameof(IsExtendedComboBox);
        public const string IsInfoEnabled = nameof(IsInfoEnabled);
        public const string IsReadOnly = nameof(IsReadOnly);
        public const string IsSearchEnabled = nameof(IsSearchEnabled);
        public const string IsTabStop = nameof(IsTabStop);
        public const string PlatformSpecificPatch = nameof(PlatformSpecificPatch);
        public const string RecordGuid = nameof(RecordGuid);
        public const string RecordTextValue = nameof(RecordTextValue);
        public const string SelectedDataRow = nameof(SelectedDataRow);
    }
    
    #endregion
    
    #region Event Handlers / Click Handlers

    #endregion
    
    #region Abstractions
    
    public async Task PlatformSpecificSetupDataForDataView(cField? field, DatabaseObjectModel? baseDatabaseObject, ServerConnectorDataTable? dataTable = null, CFieldDecorator? newFieldDecorator = null)
    {
        // A table passed by the caller wins, and DataTableProvider is asked only when none is
        // given.
        DataTable = dataTable ?? DataTableProvider();

        // This is read before FieldDecorator is replaced, so it holds the field from the earlier
        // setup, or null when CurrentField is unset.
        cField? previousField = CurrentField != null ? Field : null;
        FieldDecorator = newFieldDecorator;

        cField usedField = Field;
        Label = usedField.Caption;

        // With no previous field this compares null with the new ValueString, so a null value
        // string also returns early and nothing is loaded.
        if (previousField?.ValueString == usedField.ValueString)
        {
            return;
        }

        // A previous field whose value string differs is only logged, and loading still goes on
        // for the new field.
        if (previousField != null)
        {
            this.LogWarning("Field name does not match", new ForStackTraceException().WithData(new
            {
                PreviousFieldName = previousField.Name,
                PreviousFieldString = previousField.ValueString,
                FieldName = usedField.Name,
                FieldString = usedField.ValueString
            }), nameof(PlatformSpecificSetupDataForDataView));
        }

        DatabaseObject = GetDatabaseObject(baseDatabaseObject);
        EnsureCache();
        // Runs last, after the database object and cache are in place.
        HasRecord = await LoadRecordAsync();
    }

    public async Task RefreshGridAsync()
    {
        if (GridViewModel != null)
        {
            // Without a grid view model there is nothing to refresh, so the call is skipped.
            await GridViewModel.RefreshAsync(RecordGuid, 0);
        }
    }

    public async Task RefreshSelectionAsync()
    {
        // An extended combo box reloads its grid rows, while a plain box only recomputes its
        // displayed text.
        if (IsExtendedComboBox)
        {
            await LoadGridDataAsync();
        }
        else
        {
            UpdateDisplayedText();
        }
    }

    #endregion
}
