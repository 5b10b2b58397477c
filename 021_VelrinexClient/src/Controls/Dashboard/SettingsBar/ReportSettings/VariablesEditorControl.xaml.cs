/*
 * Lets the user edit VariableModel rows in a DevExpress grid through a working copy,
 * VariablesInternal, that is separate from the bound Variables collection. Setting ViewModel
 * copies Variables into the working copy. Deleting a row or a failed row validation copies the
 * working copy back into Variables. Tab key handling moves focus cell by cell and wraps to the
 * next row. The editor of the fifth column only opens for rows whose field type is Date.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Controls.Version_2.Dashboard.SettingsBar.ReportSettings;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar.ReportSettings;

/// <summary>
/// Interaktionslogik für VariablesEditorControl.xaml
/// </summary>
public partial class VariablesEditorControl : UserControl
{
    /// <summary>
    /// The change callback ignores the new ViewModel value and refills the working copy from the
    /// current Variables collection.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register("ViewModel", typeof(VariablesEditorViewModel), typeof(VariablesEditorControl),
            new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs _)
            {
                if (s is not VariablesEditorControl variablesEditorControl)
                {
                    return;
                }

                variablesEditorControl.OnUnreloadTable();
            }));

    public static readonly DependencyProperty CellMenuInfoProperty = DependencyProperty.Register("CellMenuInfo",
        typeof(GridCellMenuInfo), typeof(VariablesEditorControl), new UIPropertyMetadata(null));

    public static readonly DependencyProperty VariablesProperty = DependencyProperty.Register("Variables",
        typeof(MVMCollectionSyncher<VariableModel>), typeof(VariablesEditorControl), new UIPropertyMetadata(null));

    /// <summary>
    /// Working copy that is filled from Variables and written back to it by OnReloadTable.
    /// </summary>
    public static readonly DependencyProperty VariablesInternalProperty = DependencyProperty.Register(
        "VariablesInternal", typeof(ObservableCollectionWithElementChange<VariableModel>),
        typeof(VariablesEditorControl), new PropertyMetadata(null));

    public VariablesEditorControl()
    {
        // Assigned in the constructor so the working copy exists as soon as the control does.
        VariablesInternal = new ObservableCollectionWithElementChange<VariableModel>();
        DeleteRow = new DelegateCommand<object>(OnDeleteRow);
        InitializeComponent();
        // Bindings inside GridRoot resolve against this control's own properties, such as
        // DeleteRow and VariablesInternal.
        GridRoot.DataContext = this;
    }

    public ICommand DeleteRow { get; private set; }

    public GridCellMenuInfo CellMenuInfo
    {
        get => (GridCellMenuInfo)GetValue(CellMenuInfoProperty);
        set => SetValue(CellMenuInfoProperty, value);
    }

    public MVMCollectionSyncher<VariableModel> Variables
    {
        get => (MVMCollectionSyncher<VariableModel>)GetValue(VariablesProperty);
        set => SetValue(VariablesProperty, value);
    }

    public ObservableCollectionWithElementChange<VariableModel> VariablesInternal
    {
        get => (ObservableCollectionWithElementChange<VariableModel>)GetValue(VariablesInternalProperty);
        private set => SetValue(VariablesInternalProperty, value);
    }

    public IEnumerable<FieldTypeWrapper> AvailableFieldTypes =>
        FieldTypeWrapper.AvailableFieldTypesForTileVariables;

    public IEnumerable<Tuple<DefaultVariableValueWrapper, string>> AvailableDateDefaultValues =>
        VariablesEditorViewModel.AvailableDateDefaultValues;

    public VariablesEditorViewModel ViewModel
    {
        get => (VariablesEditorViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    /// <summary>
    /// Each read builds a new instance, so nothing is kept between reads.
    /// </summary>
    public VariablesEditorViewModel VariablesEditorViewModel =>
        new VariablesEditorViewModel();

    private void OnReloadTable()
    {
        // Replaces the whole contents of Variables with the working copy, in the working copy's
        // order.
        Variables.Clear();
        Variables.AddRange(VariablesInternal);
    }

    private void OnUnreloadTable()
    {
        VariablesInternal.Clear();
        VariablesInternal.AddRange(Variables);
    }

    private void OnDeleteRow(object rowHandle)
    {
        // A parameter that is not an int skips the deletion, but the write-back below still runs.
        if (rowHandle is int handle)
        {
            ((TableView)GridControl.View).DeleteRow(handle);
        }

        OnReloadTable();
    }

    private void GridControl_OnMenuAction(object sender, GridMenuEventArgs e)
    {
        // Any menu other than a row-cell menu resets the value to null, so cell info from an
        // earlier menu is not kept.
        CellMenuInfo =
            e.MenuType == GridMenuType.RowCell ? (GridCellMenuInfo)e.MenuInfo : null;
    }

    private void GridControl_OnInvalidRowException(object sender, GridRowValidationEventArgs e)
    {
        // After a row fails validation, the working copy is pushed back to Variables.
        OnReloadTable();
    }

    private void GridControl_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // All keys other than Tab keep the grid's default handling.
        if (e.Key != Key.Tab)
        {
            return;
        }

        var grid = sender as GridControl;

        var column = grid.CurrentColumn;
        var index = grid.GetSelectedRowHandles();

        if (index.Length != 0)
        {
            // A negative handle is replaced with the index of the last visible row.
            if (index[0] < 0)
            {
                index[0] = grid.VisibleRowCount - 1;
            }

            // Example with five columns: Tab at VisibleIndex 1 moves to column 2 on the same row,
            // while Tab at VisibleIndex 4 on row 2 moves to column 0 on row 3.
            if (column.VisibleIndex < grid.Columns.Count - 1)
            {
                column = grid.Columns[column.VisibleIndex + 1];
            }
            else
            {
                column = grid.Columns[0];
                index[0]++;
            }

            grid.CurrentColumn = column;
            grid.View.FocusedRowHandle = index[0];
        }

        // The key is marked handled even when no row is selected, so the grid's own Tab navigation
        // never runs.
        e.Handled = true;
    }

    private void TableView_OnShowingEditor(object sender, ShowingEditorEventArgs e)
    {
        if (sender is not TableView view)
        {
            return;
        }

        if (view.Grid.CurrentItem is not VariableModel row)
        {
            return;
        }

        // Only the fifth column in the grid's collection is restricted; editors in the other
        // columns open normally.
        if (e.Column != view.Grid.Columns[4])
        {
            return;
        }

        // Opening is cancelled when the row has no field type or a type other than Date; for
        // example, a null FieldType cancels the editor.
        e.Cancel = row.FieldType == null || row.FieldType.Type != eFieldType.Date;
    }
}
