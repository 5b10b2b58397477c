/*
 * Runs two asynchronous loading steps for the detail view. The first reacts when the last detail
 * view's controls have been created and hands the follow-up work to the Lua extension wrapper. The
 * second loads one control field in this order: refresh it if visible, load its bound value, then
 * load grid data for grid controls. Both catch and log their exceptions, so failures never reach
 * the caller.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using System.Windows;
using LogLevel = global::Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : System.Windows.Controls.UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
    {
        /// <summary>
        /// Being async void, this handler cannot hand exceptions to a caller, so the try/catch is
        /// the only place errors are observed.
        /// </summary>
        private async void LastDetailView_AsyncControlCreated(object sender)
        {
            try
            {
                // Skips the work when no dataset is loaded, a design is still loading, or the view
                // is in any edit mode other than None.
                if (this.myDataSet == null || this.isLoadingDesign || this.EditMode != eDataSetEditMode.None)
                {
                    return;
                }
                await this.LuaExtensions.CallLuaFunctionAsync(new Func<Task>(() => this.OnLastDetailViewControlCreatedAsync(sender)), true);
            }
            catch (Exception ex)
            {
                ClientLogExtensions.Log(this, ex, null, true, LogLevel.Error, "MDV_AsyncControlCreated");
            }
        }

        private async Task LoadControlFieldAsync(VelrinexControlField controlField)
        {
            try
            {
                Log.Debug(this, "MDV_ControlField_" + this.myDataSet.DataId + "_Begin", null, "MDV_LoadControlField");
                if (this.isLoadingDesign)
                {
                    return;
                }
                // The refresh only happens in read mode (None) and only for fields currently
                // shown; hidden fields still get their value and grid loads below.
                if (this.EditMode == eDataSetEditMode.None && controlField != null && controlField.IsVisible)
                {
                    await this.RefreshVisibleControlFieldAsync(controlField);
                }
                if (controlField.HasFieldBinding)
                {
                    await this.LoadFieldValueAsync(controlField.Fieldname, controlField.Content, controlField);
                }
                if (controlField.ControlType == eControlType.Data_Grid)
                {
                    await this.LoadGridControlFieldAsync(controlField);
                }
                // Reached only when every step above succeeds; on an exception the field stays
                // marked pending.
                controlField.IsPending = false;
                Log.Debug(this, "MDV_ControlField_" + this.myDataSet.DataId + "_End", null, "MDV_LoadControlField");
            }
            catch (Exception ex)
            {
                ClientLogExtensions.LogException(this, ex, "MDV_LoadControlField");
            }
        }
    }
}
