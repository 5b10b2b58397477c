/*
 * Handles Enter, Tab and focus-loss for a selection box whose choices come from a
 * SelectionGridViewModel. On Enter, a query whose distinct table holds exactly one row is selected
 * at once. Otherwise the grid is loaded, filtered by searchString and may show a selection dialog;
 * failing that, a single matching row is looked up, and as a last resort the typed text becomes
 * the field value. Selecting a row sets FieldValue and its presentation and publishes the customer
 * values message. The GridViewModel setter subscribes to grid PropertyChanged, so a row picked in
 * the grid flows back through OnRowSelected.
 */
using Microsoft.CSharp.RuntimeBinder;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Grid;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.DatabaseObjectPresenter;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Database;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.ComponentModel;

namespace Velrinex.Client.Common.DetailView;

public partial class SelectionBoxViewModel : SelectionBoxViewModelBase, ISelectionBoxViewModelPlatformSpecificPatch
{
    public override bool CanExecuteSearch()
    {
        // Enter uses the same gate, so both commands are blocked while IsSearching is true or the
        // field is not searchable.
        return this.IsEnabled && this.IsVisible && !this.IsSearching && this.Field.IsSearchable;
    }

    protected override async Task EnterPressedImpl()
    {
        // Without a grid there is nothing to search or select, so Enter does nothing.
        var isGridViewModelSetted = GridViewModel != null;
        if (!isGridViewModelSetted)
        {
            return;
        }

        this.IsSearching = true;
            
        // True only when the query's distinct table has exactly one row, which is then selected
        // without opening the grid; it throws if the grid has no data table or query.
        if (!this.CheckGridViewModelAktiv(out var selectedRow))
        {
            var selectSuccessfulInGrid = false;
            // Returns null when the distinct table already has one row; otherwise loads, filters
            // by searchString and may show the selection dialog.
            var selectGridDataRow = await this.OpenGridIfNecessary();
            
            if (selectGridDataRow != null)
            {
                 selectSuccessfulInGrid = this.SelectDataRow(selectGridDataRow.DataRow);
            }

            // Falls back when the grid produced no row or SelectDataRow reported failure: a single
            // row from FindSingleDataRow is selected, else the typed text itself becomes the field
            // value.
            if (isGridViewModelSetted && (!selectSuccessfulInGrid || selectGridDataRow == null))
            {
                var dataRow = this.FindSingleDataRow();
                if (dataRow != null)
                {
                    this.SelectDataRow(dataRow);
                }
                else
                {
                    this.fieldValue = this.searchString;
                    this.OnFieldValueChanged();
                }
            }
            // Cleared after every grid-path attempt, so the next Enter starts from new input.
            this.searchString = null;
        }
        else
        {
            this.SelectDataRow(selectedRow);
        }
    }

    public override bool CanExecuteEnterPressed()
    {
        return this.CanExecuteSearch();
    }

    protected override void LostFocusImpl()     {
        // Sends the same message the SelectedDataRow setter sends on a new selection.
        this.SendMessage(SendCustomerValuesMessage.MessageNachrichtId);
    }

    public override bool CanExecuteLostFocus()
    {
        return true;
    }

    protected override Task TabPressedImpl()
    {
        // Calls LoadGridRowsAsync directly, not through the TaskQueue used by LoadGridAsync.
        return this.LoadGridRowsAsync();
    }

    public override bool CanExecuteTabPressed()
    {
        return true;
    }

    public GridDataRow SelectedDataRow
    {
        get => this.selectedDataRow;
        private set
        {
            // Reference comparison; reselecting the same row raises no notification and sends no
            // message.
            if (this.selectedDataRow == value)
            {
                return;
            }
            this.selectedDataRow = value;
            // The value must not be null, since its DataRow is read; FieldValue is set before the
            // message is sent, so the message follows the new value.
            this.FieldValue = value.DataRow[this.ValueFieldName];
            this.SendMessage(SendCustomerValuesMessage.MessageNachrichtId);
            this.FieldValuePresentation = value.Presentation;
            this.OnPropertyChanged(nameof(SelectedDataRow));
        }
    }

    public FieldDataProviderWrapper FieldDataProvider
    {
        get => this.fieldDataProvider;
        private set
        {
            if (this.fieldDataProvider == value)
            {
                return;
            }
            this.fieldDataProvider = value;
            this.OnPropertyChanged(nameof(FieldDataProvider));
        }
    }

    /// <summary>
    /// Gets or sets the grid view model.
    /// </summary>
    /// <value>
    /// The grid view model.
    /// </value>
    public SelectionGridViewModel GridViewModel
    {
        get => this.gridViewModel;
        set
        {
            if (this.gridViewModel == value)
            {
                return;
            }

            // Detaches the old grid so its selection changes no longer reach OnRowSelected, then
            // waits synchronously for validation before the grid is replaced.
            if (this.gridViewModel != null)
            {
                // insures propper usage of current GridViewModel and prevents memory-leak
                // Free existing ViewModel
                this.gridViewModel.PropertyChanged -= this.OnGridViewModelOnPropertyChanged;

                AsyncHelper.Await(this.ValidateAsync);
            }
      
            this.gridViewModel = value;

            if (this.gridViewModel != null)
            {
                // A newly attached grid sets IsSearching, which blocks CanExecuteSearch until it
                // is cleared.
                this.IsSearching = true;
                this.gridViewModel.PropertyChanged += this.OnGridViewModelOnPropertyChanged;
            }

            this.OnPropertyChanged(nameof(GridViewModel));
        }
    }

    private void OnGridViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only a change of the grid's SelectedDataRow is forwarded; every other property is
        // ignored.
        if (e.PropertyName != nameof(SelectionGridViewModel.SelectedDataRow))
        {
            return;
        }
        // Hook in to Event that a dataRow has been selected to enable keyboard-support

        this.OnRowSelected();
    }

    private void Initialize()
    {
        // The null-conditional covers both a missing grid and a missing table; in either case no
        // provider is built.
        ServerConnectorDataTable dataTable = this.GridViewModel?.DataTable;
        if (dataTable == null)
        {
            return;
        }

        cField field = this.GridViewModel.DataTable.Fields.Item(this.Field.SelectionBoxPropertyName);

        this.FieldDataProvider = new FieldDataProviderWrapper(field);
    }

    private void CleanUpGridAndFieldDataProvider()
    {
        // Writes the backing fields directly, so unlike the setters it raises no PropertyChanged.
        this.fieldDataProvider = null;
        this.gridViewModel = null;
        this.ConsistencyGroupData = null;
    }

    private bool CheckGridViewModelAktiv(out IDataRow dataRow)
    {
        // Checked in order: grid, then table, then query; the first one missing throws.
        if (this.GridViewModel == null)
        {
            throw new RuleViolationException($"This Method and the used commands are only allowed, if a 'GridViewModel' is set.{Environment.NewLine}Field {this.Field.Name}");
        }
        if (this.GridViewModel.DataTable == null)
        {
            throw new IncompatibleVersionException($"This Method and the used commands are only allowed, if a 'GridDataSource' is present.{Environment.NewLine}Field {this.Field.Name}");
        }
        if (this.GridViewModel.DataTable.NewDataQuery == null)
        {
            throw new IncompatibleVersionException($"This Method and the used commands are only allowed, if a 'NewDataQuery' is present.{Environment.NewLine}Field {this.Field.Name}");
        }
        // Any count other than one, such as 0 or 3 rows, gives false with a null row.
        if (this.GridViewModel.DataTable.NewDataQuery.DistinctDataTable.GetAnzahlZeilen() != 1)
        {
            dataRow = null;
            return false;
        }

        dataRow = this.GridViewModel.DataTable.NewDataQuery.DistinctDataTable.First();
        return true;

    }

    private async Task<GridDataRow> OpenGridIfNecessary()
    {
        try
        {
            if (this.GridViewModel == null)
            {
                return null;
            }
            // With exactly one distinct row the grid is not opened and null is returned.
            if (this.GridViewModel.DataTable != null
                && this.GridViewModel.DataTable.NewDataQuery != null
                && this.GridViewModel.DataTable.NewDataQuery.DistinctDataTable.GetAnzahlZeilen() == 1)
            {
                if (this.GridViewModel.DataTable != null)
                {
                    return default;
                }
            }

            await this.LoadGridAsync();
            // Row count capped at 2: 0 gives 0, 1 gives 1, 5 gives 2.
            var muteMessages = this.GridViewModel.DataTable.RowCount > 2 ? 2 : this.GridViewModel.DataTable.RowCount;
            this.GridViewModel.DataTable.TrySetInitialCondition();

            // The callback opens the selection dialog; the filter call receives it along with
            // searchString and returns the row to select.
            var showSelectionDialogAsync = await this.GridViewModel.DataTable.SetSearchFilterAndGetFirstRow(this.searchString, hasFocus: true, muteMessages, async() => await this.GridViewModel.ShowSelectionDialogAsync());
            return showSelectionDialogAsync;
        }
        catch (Exception e)
        {
            // Every failure is rethrown as InfoException with the code prefixed to the message and
            // the original kept as inner exception.
            throw new InfoException($"[1003.1.63] {e.Message}", e);
        }
    }

    private void HandleLoadException(Exception ex)
    {
        this.ShowExceptionOccured(string.Format("{0} [1003.1.89]: ", this.Field.Name), ex, "[1003.1.89]");
    }

    private Task LoadGridAsync()
    {
        // Runs the row load through the TaskQueue instead of calling it directly.
        return this.TaskQueue.RunAsync(this.LoadGridRowsAsync, true, false);
    }

    private void HandleException(Exception e)
    {
        this.ShowException(e, "[1003.1.95]");
    }
}
