/*
 * Saves the detail view's edits and redisplays them. SaveFieldsAsync writes pending edits through
 * ConnectorDataTable only in edit mode, outside layout customization and design loading, then
 * refreshes either the given control or the whole record with attached objects; a failed save is
 * logged and the record is reloaded anyway. RefreshControlAsync sends field controls to
 * RefreshField and any other control to RefreshObject.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Types;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Utility;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
    #region Fields

    #endregion Fields

    #region Constructors

    #endregion Constructors

    #region Properties

    #endregion Properties

    #region Methods

    /// <summary>
    /// Being async void it cannot be awaited, so every failure is caught and logged here instead of
    /// reaching the caller.
    /// </summary>
    public async void LoadConnectedFields(SelectFieldEventArgs e)
    {
        try
        {
            VelrinexControlField field = await DataManager.ApplicationWindow.GetControlFieldAsync(e.FieldId.ToString());
            // An unknown field id yields null, and then nothing further happens.
            if (field != null)
            {
                Control myControl = LuaManager.FindForm(this, field.Name);
            }
        }
        catch (Exception exception)
        {
            this.LogError(exception);
        }
    }

    public async Task RefreshControlAsync(Control myControl)
    {
        // Refreshes without child records and, through the default, without attached objects.
        await RefreshControlAsync(myControl, false);
    }

    /// <summary>
    /// Shows the record's values again in one control: a field control is refreshed from its
    /// field, any other control (a list of child records) by reloading the record with its child
    /// objects as asked.
    /// </summary>
    public async Task RefreshControlAsync(Control myControl, bool bWithChildDatabaseObjects, bool showAttachedObjects = false)
    {
        // A field control returns right after its own refresh, so the record is not reloaded.
        if (myControl is VelrinexControlField controlField)
        {
            RefreshField(controlField);
            return;
        }
        await RefreshObject(bWithChildDatabaseObjects, showAttachedObjects);
    }

    public async Task SaveFieldsAsync(bool removeEditFlag = false, Control myControl = null)
    {
        this.LogDebug("Saving fields");
        // Any one of these three conditions skips saving and refreshing entirely.
        if (layoutControl.IsCustomization || isLoadingDesign || ConnectorDataTable.EditMode != eDataSetEditMode.Edit)
        {
            this.LogInfo("Fields are not saved in the current mode");
            return;
        }

        try
        {
            await ConnectorDataTable.Update(true);
            if (myControl != null)
            {
                await RefreshControlAsync(myControl, false, true);
            }
            else
            {
                await RefreshObject(false, true);
            }
        }
        catch (Exception exception)
        {
            this.LogError("Error while saving the fields: " + exception.Message, exception);
            // Reloads the record even after a failed save, the same call the no-control success
            // path makes.
            await RefreshObject(false, true);
        }

        this.LogDebug("Fields saved");
    }

    #endregion Methods
}
