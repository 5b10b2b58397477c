/*
 * Decides whether the detail view may close, returning false when the user cancels a prompt and
 * true otherwise. During layout customization the user can keep the design, or discard it, which
 * leaves design mode, cancels the edit or refreshes the data, and reloads the stored design. Next
 * the focused field runs its own close logic and its selection popup is closed. Only a view in
 * Edit or AddNew mode asks about saving.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDetailViewEx.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        [UsedByPlugins]
        public async Task<bool> TryCloseAsync(bool forceClose)
        {
            if (this.layoutControl.IsCustomization)
            {
                // Cancel stops closing. Yes falls through with the design untouched. No discards
                // the design.
                MessageBoxResult designRes = VelrinexMessageBox.ShowYesNoCancel("MDAU_DesignModeWarning");
                if (designRes == MessageBoxResult.Cancel)
                {
                    return false;
                }
                if (designRes == MessageBoxResult.No)
                {
                    this.isDirty = false;
                    this.LeaveDesignMode();

                    // Rows still being edited or added are cancelled; otherwise the table is
                    // refreshed instead.
                    eDataSetEditMode editMode = this.EditMode;
                    if (editMode == eDataSetEditMode.Edit || editMode == eDataSetEditMode.AddNew)
                    {
                        await this.CancelEditAsync(true);
                    }
                    else
                    {
                        this.ConnectorDataTable.Refresh(null);
                    }

                    await this.LoadDesignFromDatabaseAsync(this.DesignName);
                    this.RefreshControls(true);
                }
            }

            VelrinexControlField cntField = this.focusedControl as VelrinexControlField;
            if (cntField != null)
            {
                await cntField.TryCloseAsync();
                VelrinexSelectionbox selBox = cntField.SelectionBox;
                if (selBox != null)
                {
                    selBox.ClosePopup(true);
                }
            }

            // With no bound table there is nothing to save, so closing is allowed.
            if (this.ConnectorDataTable == null)
            {
                return true;
            }

            if (this.EditMode != eDataSetEditMode.AddNew && this.EditMode != eDataSetEditMode.Edit)
            {
                return true;
            }

            this.BlockUntabbing = false;
            // Dispatcher.Invoke runs ShowDialog synchronously on the UI thread before the save
            // prompt appears.
            Application.Current.Dispatcher.Invoke(new Action(this.ShowDialog));

            MessageBoxResult res = VelrinexMessageBox.ShowYesNoCancel("MDAU_SaveDataWarning1");
            if (res == MessageBoxResult.Cancel)
            {
                return false;
            }
            if (res == MessageBoxResult.Yes)
            {
                // Yes closes only when the save succeeds.
                return await this.SaveChangesAsync(false);
            }
            if (res == MessageBoxResult.No)
            {
                // Only an existing record being edited sets BlockUntabbing again. AddNew keeps the
                // false value set before the prompt.
                if (this.EditMode == eDataSetEditMode.Edit)
                {
                    this.BlockUntabbing = true;
                }
                this.ConnectorDataTable.EditMode = eDataSetEditMode.None;
                this.UpdateToolbarButtons();
            }

            // Reached after No or any result other than Yes and Cancel.
            return true;
        }
    }
}
