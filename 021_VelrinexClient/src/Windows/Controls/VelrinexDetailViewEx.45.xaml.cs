using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl
{
    /// <summary>
    /// Saves the current record, reloads it and clears the fields' changed flags. Always returns
    /// true; a failed save surfaces as an exception from SaveAsync.
    /// </summary>
    public async Task<bool> SaveChangesAsync(bool showData = false)
    {
        bool saveFlag = false;
        if (OwnerWindow != null)
        {
            OwnerWindow.ActiveDataTable = cDataTable;
            if (cDataTable.EditMode == eDataSetEditMode.AddNew)
            {
                saveFlag = true;
                if (string.Equals(cDataTable.Connector.GetRealTableName(cDataTable.TableName), NameLookup.GetString(98140), StringComparison.CurrentCultureIgnoreCase))
                {
                    long? nextId = null;
                    // The number assigned by the previous save in this view is reused as the base,
                    // so the max value is only queried once.
                    if (lastRecordId.HasValue)
                    {
                        nextId = lastRecordId.Value;
                    }
                    else
                    {
                        var maxId = OwnerWindow.GetMaxValue(NameLookup.GetString(171616));
                        if (maxId != null) nextId = (long)maxId;
                    }

                    // With no base value, the number column is left as it is. Otherwise base plus
                    // one, e.g. 41 gives 42.
                    if (nextId.HasValue)
                    {
                        cDataTable.CurrentRow[NameLookup.GetString(171616)].Value = nextId.Value + 1L;
                    }
                }
            }
        }

        await cDataTable.SaveAsync(true);
        // Capture the key before reloading so the same record is reselected.
        SetActiveGuid(Convert.ToString(cDataTable.CurrentRow[NameLookup.GetString(17076)].Value));
        await ReloadAsync();
        if (showData)
        {
            await ShowDataAsync();
        }

        foreach (var control in ControlFields)
        {
            control.ResetModified();
        }

        if (OwnerWindow != null)
        {
            OwnerWindow.AfterDetailSaved(saveFlag);
            if (string.Equals(cDataTable.Connector.GetRealTableName(cDataTable.TableName), NameLookup.GetString(98140), StringComparison.CurrentCultureIgnoreCase))
            {
                // Set before SelectRecord so the owner can tell this selection comes from a save.
                OwnerWindow.DvRefreshingAfterSave = true;
                string savedGuid = Convert.ToString(cDataTable.CurrentRow[NameLookup.GetString(17076)].Value);
                OwnerWindow.SelectRecord(savedGuid);
                OwnerWindow.CurrentlySavingGuid = savedGuid;
                lastRecordId = cDataTable.CurrentRow[NameLookup.GetString(171616)].Value as long?;
            }
        }

        var parentView = ParentView as VelrinexDetailViewEx;
        var selectionbox = (parentView?.ActiveControl as VelrinexControlField)?.Selectionbox;
        // Refresh the parent's selection box only when it lists this same object.
        if (selectionbox != null && string.Equals(selectionbox.ObjectName, ObjectName))
        {
            await selectionbox.RefreshAsync(ObjectName, false);
        }

        return true;
    }
}
