/*
 * Adds the tree-list side of the VelrinexGrid control: it exposes the detail child object and its
 * display text, rebuilds an unbound expression column, closes the settings panel and handles
 * tree-list mouse, editor, validation and cell-change events. Most async members, including the
 * editor, validation and cell-change handlers, store their arguments and the owning grid in a
 * state-machine struct, set its state to -1 and start it through an async method builder. The
 * Task-returning ones hand back the builder's task, while the event handlers use a void builder.
 * The real work of those members lives in the state-machine types' own logic.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using DevExpress.Xpf.Editors.Settings;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models.ExpressionFieldModels;

// ReSharper disable once CheckNamespace
namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
{
    /// <summary>
    /// Plain wrapper over the childDetailObject field; the setter stores any value without checks
    /// or change notification.
    /// </summary>
    public cChildDatabaseObject DetailObject
    {
        get => childDetailObject;
        set
        {
            childDetailObject = value;
        }
    }

    public string? DetailObjectName
    {
        get
        {
            // The object is read once into a local so the null check and the member read see the
            // same instance.
            cChildDatabaseObject? detailObject = DetailObject;
            // With no detail object the name is null, not an empty string, so callers must handle
            // null.
            if (detailObject != null) return detailObject._TP_Anzeigetext;
            return null;
        }
    }

    private List<VelrinexGrid> GetChildGrids()
    {
        return childGrids;
    }

    private void SetChildGrids(List<VelrinexGrid> value)
    {
        childGrids = value;
    }

    /// <summary>
    /// Builds a read-only unbound column from the expression field and swaps it into Grid.Columns
    /// in place of any column the build state's MatchesColumn predicate accepts.
    /// </summary>
    private void RebuildColumns(ExpressionFieldModel expressionField)
    {
        ColumnBuildState columnBuildState = new ColumnBuildState();

        GridColumn gridColumn = new GridColumn();
        // The name is trimmed and prefixed, so a field named " Total " gives FieldName and Name
        // "FieldTotal".
        gridColumn.FieldName = "Field" + expressionField.Name.Trim();
        gridColumn.Name = "Field" + expressionField.Name.Trim();
        gridColumn.ReadOnly = true;
        gridColumn.UnboundType = expressionField.UnboundType;
        gridColumn.Visible = true;
        // The column's values come from this expression rather than from a bound data property,
        // with UnboundType giving the value type.
        gridColumn.UnboundExpression = expressionField.Expression;
        gridColumn.AllowUnboundExpressionEditor = true;
        gridColumn.Header = expressionField.Caption;
        TextEditSettings textEditSettings = new TextEditSettings();
        // Masks are formatted with the culture current at build time; a later culture change does
        // not reach this column.
        textEditSettings.MaskCulture = CultureInfo.CurrentCulture;
        gridColumn.EditSettings = textEditSettings;
        // The column goes into the build state before removal so that the predicate can compare
        // against it.
        columnBuildState.Column = gridColumn;

        // Existing matches are removed first, so rebuilding the same field replaces its column
        // instead of adding a duplicate.
        Grid.Columns.RemoveAll(columnBuildState.MatchesColumn);
        Grid.Columns.Add(columnBuildState.Column);
        columnBuildState.Column = null;
    }

    /// <summary>
    /// Hides both the settings grid and its splitter and clears the manager's flag, so layout and
    /// the IsSettingsVisible state stay in step.
    /// </summary>
    public void CloseSettings()
    {
        this.grdSettings.Visibility = Visibility.Collapsed;
        this.SettingsGridSplitter.Visibility = Visibility.Collapsed;
        this.DesktopManager.IsSettingsVisible = false;
    }

    [AsyncStateMachine(typeof(TreeListLoadStateMachine))]
    private Task LoadTreeListAsync()
    {
        TreeListLoadStateMachine stateMachine = default;
        stateMachine.Builder = AsyncTaskMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.State = -1;
        // Start runs the machine on the calling thread up to its first await that does not
        // complete at once; the returned task finishes when the whole sequence does.
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }

    /// <summary>
    /// Lets a single click on a check-box cell open its editor, instead of the first click only
    /// focusing the cell.
    /// </summary>
    private void OnTreeMouseDown(object sender, MouseButtonEventArgs e)
    {
        MouseDownState mouseDownState = new MouseDownState();
        // With editing turned off the click is left to the tree's default handling.
        if (!AllowEditing) return;

        mouseDownState.view = (TreeListView)sender;
        TreeListViewHitInfo hitInfo = mouseDownState.view.CalcHitInfo((DependencyObject)e.OriginalSource);
        // The click must be on a data cell in a column whose editor is a check box, and the
        // original source must sit inside a CheckEdit; otherwise default handling applies.
        if (!hitInfo.InRowCell) return;
        if (hitInfo.Column == null) return;
        if (!(hitInfo.Column.EditSettings is CheckEditSettings)) return;

        var checkEdit = LayoutHelper.FindParentObject<CheckEdit>((DependencyObject)e.OriginalSource);
        if (checkEdit == null) return;

        mouseDownState.view.ShowEditor();
        // The refresh is queued on the dispatcher, so it runs after the current mouse event has
        // finished and the editor is open.
        this.Dispatcher.BeginInvoke(new Action(mouseDownState.RefreshTreeView));
        // Marking the event handled stops the tree from processing the same click again.
        e.Handled = true;
    }

    /// <summary>
    /// The handler returns to the grid at its first incomplete await, so any change to the event
    /// arguments made after that point comes after the event has been raised and handled.
    /// </summary>
    [AsyncStateMachine(typeof(ShowingEditorState))]
    private void Treeview_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
    {
        ShowingEditorState stateMachine = default;
        stateMachine.Builder = AsyncVoidMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.ShowingArgs = e;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
    }

    private void OnNodeChanged(object sender, TreeListNodeEventArgs e)
    {
        // Forces a synchronous measure and arrange pass after each node change so the layout
        // reflects the change before the next input.
        UpdateLayout();
    }

    [AsyncStateMachine(typeof(NodeValidationStateMachine))]
    private void Treeview_ValidateNode(object sender, TreeListNodeValidationEventArgs e)
    {
        NodeValidationStateMachine stateMachine = default;
        stateMachine.Builder = AsyncVoidMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.NodeArgs = e;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
    }

    [AsyncStateMachine(typeof(CellChangeStateMachine))]
    private void Treeview_CellValueChanged(object sender, TreeListCellValueChangedEventArgs e)
    {
        CellChangeStateMachine stateMachine = default;
        stateMachine.Builder = AsyncVoidMethodBuilder.Create();
        stateMachine.Grid74 = this;
        stateMachine.CellChangeArgs = e;
        stateMachine.State = -1;
        // Being a void handler, the cell-change work cannot be awaited by the grid, and later
        // edits may arrive while it is still running.
        stateMachine.Builder.Start(ref stateMachine);
    }

    [AsyncStateMachine(typeof(CheckChangesState))]
    private Task<bool> CheckChangesAsync()
    {
        CheckChangesState stateMachine = default;
        stateMachine.Builder = AsyncTaskMethodBuilder<bool>.Create();
        stateMachine.Grid28 = this;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }

    [AsyncStateMachine(typeof(ChangeHierarchyState))]
    public Task ChangeHierarchyType(GridHierarchyType requestedHierarchyType)
    {
        ChangeHierarchyState stateMachine = default;
        stateMachine.Builder = AsyncTaskMethodBuilder.Create();
        stateMachine.Grid31 = this;
        stateMachine.requestedHierarchyType = requestedHierarchyType;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
        // The returned task completes once the switch to the requested hierarchy type has
        // finished; callers should await it before relying on the new layout.
        return stateMachine.Builder.Task;
    }

    [AsyncStateMachine(typeof(FieldLoadStateMachine2))]
    private Task ReloadSettingsAsync()
    {
        FieldLoadStateMachine2 stateMachine = default;
        stateMachine.Builder = AsyncTaskMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }

    [AsyncStateMachine(typeof(CanCloseState))]
    private Task<bool> CanCloseAsync()
    {
        CanCloseState stateMachine = default;
        stateMachine.Builder = AsyncTaskMethodBuilder<bool>.Create();
        stateMachine.Owner = this;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }

    [AsyncStateMachine(typeof(GetHierarchyTypesState))]
    public Task<GridHierarchyType[]> GetSupportedHierarchyTypes()
    {
        GetHierarchyTypesState stateMachine = default;
        stateMachine.Builder = AsyncTaskMethodBuilder<GridHierarchyType[]>.Create();
        stateMachine.Owner = this;
        stateMachine.state = -1;
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }

    [AsyncStateMachine(typeof(DetailLoadStateMachine))]
    private Task OpenDetailAsync(string detailObjectName, bool open = true)
    {
        DetailLoadStateMachine stateMachine = default;
        stateMachine.Builder = AsyncTaskMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.detailObjectName = detailObjectName;
        stateMachine.open = open;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }

    [AsyncStateMachine(typeof(ChildLoadStateMachine))]
    private Task ShowDetailAsync(cChildDatabaseObject cChildDatabase, bool open = true)
    {
        ChildLoadStateMachine stateMachine = default;
        stateMachine.Builder = AsyncTaskMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.cChildDatabase = cChildDatabase;
        stateMachine.open = open;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }
}
