/*
 * Handles a detail view's load, field focus loss and submit. On load it runs desktop extensions
 * through the data source unless that source is busy, and logs any failure. When a field loses
 * focus it reloads an active selection box from the database. On submit it runs the built-in
 * workflow, then raises the close events and closes the data source.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

#nullable enable

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private async void _Loaded(object sender, RoutedEventArgs e)
        {
            var loader = new DesktopExtensionLoader();
            loader.Owner = this;
            loader.state = sender;

            // When the data source is already busy the load is skipped, and the loader built above
            // is simply dropped.
            if (this.DataSource.IsBusy)
            {
                return;
            }

            try
            {
                await this.DataSource.RunAsync(loader.LoadAsync, true);
            }
            catch (Exception ex)
            {
                // The failure is written to the protocol at error level and not rethrown, so the
                // exception stops here.
                ProtocolProvider.CreateProtocol(this, ex, null, true, global::Common.Logging.LogLevel.Error, StaticStrings.StaticString + StaticConstants.Constant.ToString());
            }
        }

        private async Task VelrinexControlField_LostFocus()
        {
            if (this.ActiveControl is VelrinexControlField control)
            {
                var rc = control.SelectionBox;
                // Only selection-box fields with a non-null selection box are reloaded; any other
                // active control is left alone.
                if (control.ControlType == Velrinex.Types.eControlType.Selectionbox && rc != null)
                {
                    await rc.ReloadFromDatabase();
                }
            }
        }

        #region Submit Events

        /// <summary>
        /// Wraps the boolean result of SubmitChildren as an object.
        /// </summary>
        private async Task<object> ExecuteSubmitChildren(object sender)
        {
            return await this.SubmitChildren(sender);
        }

        private async Task<bool> SubmitChildren(object sender)
        {
            var isOK = await this.ExecuteWorkFlow_BuildInAsync();
            // A failed workflow returns false before any close event fires, so the view and its
            // data source stay open.
            if (!isOK)
                return false;
            this.isLoadingDesign = true;
            this.closeHandler?.Invoke(this, EventArgs.Empty);
            this.closeMeHandler?.Invoke(this, new CloseMeEventArgs((ModelBase)this.ObjectReference, null, this.isDragging, true));
            // The drag flag is passed to the close-me handler first and only then cleared.
            this.isDragging = false;
            if (this.DataSource != null)
                await this.DataSource.CloseAsync();
            return true;
        }

        #endregion
    }
}
