/*
 * Saves the record edited in this detail view through its connector table, then updates the owning
 * grid and any enclosing detail view. When a grid owns the view and a new record is added to one
 * specific object, a numeric field is set to one more than the last value saved here, or else the
 * grid's maximum. After the update the view reloads the record by its key, may redisplay it,
 * clears the edit flags and has the grid select the saved row. The number saved is kept in
 * lastRecordId, so later additions continue from it without asking the grid again.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl
{
    /// <summary>
    /// Saves the current record, reloads it and clears the fields' changed flags. Always returns
    /// true; a failed save surfaces as an exception from Update.
    /// </summary>
    public async Task<bool> SaveChangesAsync(bool showData = false)
    {
        // saveFlag becomes true only when a grid owns the view and a new record is being added,
        // and it is passed to AfterDetailSaved.
        bool saveFlag = false;
        if (ParentGrid != null)
        {
            // The grid is given this view's table before the save, so both work on the same data.
            ParentGrid.ConnectorDataTable = ConnectorDataTable;
            if (ConnectorDataTable.EditMode == eDataSetEditMode.AddNew)
            {
                saveFlag = true;
                if (string.Equals(ConnectorDataTable.Connector.GetDatabaseObjectBaseName(ConnectorDataTable.ObjectName), NameLookup.GetString(98140), StringComparison.CurrentCultureIgnoreCase))
                {
                    long? nextId = null;
                    // The number remembered from the previous save comes first, and the grid
                    // maximum is read only when none is stored; for example, a lastRecordId of 41
                    // sets the field to 42.
                    if (lastRecordId.HasValue)
                    {
                        nextId = lastRecordId.Value;
                    }
                    else
                    {
                        var maxId = ParentGrid.GetMaxValue(NameLookup.GetString(171616));
                        // A null maximum leaves the field unassigned.
                        if (maxId != null) nextId = (long)maxId;
                    }

                    if (nextId.HasValue)
                    {
                        ConnectorDataTable.Fields[NameLookup.GetString(171616)].Value = nextId.Value + 1L;
                    }
                }
            }
        }

        await ConnectorDataTable.Update(true);
        // The key field is read after Update, so a key assigned during the save is the one
        // reloaded.
        SetActiveGuid(Convert.ToString(ConnectorDataTable.Fields[NameLookup.GetString(17076)].Value));
        await RefreshAsync();
        if (showData)
        {
            await ShowDataAsync();
        }

        // Flags are reset after the refresh, so reloaded values do not count as user edits.
        foreach (var control in ActiveControls)
        {
            control.ResetModified();
        }

        if (ParentGrid != null)
        {
            ParentGrid.AfterDetailSaved(saveFlag);
            if (string.Equals(ConnectorDataTable.Connector.GetDatabaseObjectBaseName(ConnectorDataTable.ObjectName), NameLookup.GetString(98140), StringComparison.CurrentCultureIgnoreCase))
            {
                ParentGrid.DvRefreshingAfterSave = true;
                string savedGuid = Convert.ToString(ConnectorDataTable.Fields[NameLookup.GetString(17076)].Value);
                ParentGrid.SelectRow(savedGuid);
                ParentGrid.CurrentlySavingGuid = savedGuid;
                // The as long? cast yields null when the stored value is not a boxed long, and the
                // next addition then falls back to the grid maximum.
                lastRecordId = ConnectorDataTable.Fields[NameLookup.GetString(171616)].Value as long?;
            }
        }

        var parentView = ParentView as VelrinexDetailViewEx;
        var selectionbox = (parentView?.ActiveControl as VelrinexControlField)?.SelectionBox;
        // The enclosing view's active field is refreshed only when its selection box lists this
        // same object, so the saved record shows up there.
        if (selectionbox != null && string.Equals(selectionbox.DatabaseObjectName, ObjectName))
        {
            await selectionbox.RefreshAsync(ObjectName, false);
        }

        return true;
    }

    /// <summary>
    /// The detail view that holds this one when it is embedded (for example in a field of another
    /// record): the first VelrinexDetailViewEx up the visual tree, or null.
    /// </summary>
    public object ParentView
    {
        get
        {
            DependencyObject parent = VisualTreeHelper.GetParent(this);
            while (parent != null && parent is not VelrinexDetailViewEx)
                parent = VisualTreeHelper.GetParent(parent);
            return parent;
        }
    }
}
