using ActiproSoftware.Windows.Controls.SyntaxEditor;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDetailViewEx.xaml
    /// </summary>
    [UsedByPlugins("VelrinexDetailViewEx", ModuleName = new string[] { "ManagementSuite", "EasyCheck", "Device", "WarehouseOrders/OrderFlow" })]
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
    {

        #region Methoden (public)


        [UsedByPlugins("VelrinexDetailViewEx", ModuleName = new string[] { "ManagementSuite", "EasyCheck", "Receiving", "InventoryCount", "Device", "WarehouseOrders/OrderFlow" })]
        public new void Focus()
        {
            // Deferred through the dispatcher so the reset runs after pending layout work, rather
            // than focusing immediately.
            Application.Current.Dispatcher.BeginInvoke(new Action(ResetView));
        }

        // Prefers the bound field control and falls back to the layout control when no field has
        // been bound.
        private void focus()
        {
            if (currentField != null)
            {
                try
                {
                    currentField.Focus();
                }
                catch (Exception ex)
                {
                    // A failing focus is reported but not rethrown, so a control that cannot take
                    // focus does not break the caller.
                    ex.HandleException(this, "Unknwon.Exception.Caption");
                }
            }
            else if(layoutControl != null)
            {
                layoutControl.Focus();
            }
        }

        public async Task<bool> CreateLayoutFromJSONSetting(string value)
        {
            return await InitForm(value);
        }

        // Moves the editor between its layout panel and pnlFullScreenContainer; requesting full
        // screen remembers the original parent in dragSource so leaving it can put the editor back
        // there.
        private void OnWindowStateChangeRequested(VelrinexSyntaxEditor sender, WindowStateChangeRequestEventArgs e)
        {
            var ct = sender;

            if (e.Requested)
            {
                pnlFullScreenContainer.Visibility = Visibility.Visible;
                // The parent is cast to Panel both here and when restoring, so the editor has to
                // sit directly in a Panel for either direction to work.
                dragSource = ct.Parent;
                (dragSource as Panel).Children.Remove(ct);
                pnlFullScreenContainer.Children.Add(ct);
                ct.HorizontalAlignment = HorizontalAlignment.Stretch;
                ct.VerticalAlignment = VerticalAlignment.Stretch;

            }
            else
            {
                // Hidden rather than Collapsed keeps the container's layout space while it holds
                // no editor.
                pnlFullScreenContainer.Visibility = Visibility.Hidden;
                (pnlFullScreenContainer).Children.Remove(ct);
                (dragSource as Panel).Children.Add(ct);

            }
        }


        // Binds only the first definition; once vBjJKIntru is set, later calls do nothing.
        private async Task BindElementAsync(IJsonElement definition, cChildDatabaseObject cdo)
        {
            if (currentField == null)
            {
                currentField = definition.CreateVelrinexControlField(cdo, this.FindParent<IDetailViewControl>());

                // Extensions are generated before the detail view is initialized with the control,
                // and the view takes the control's name.
                await GenerateExtensions(currentField, container.DataRow, cdo);                

                detailView.InitializeControl(currentField);

                detailView.Name = currentField.Name;
            }
        }


        // Each entry under "Controls" is read in order: a "DBColumnName" item sets the current
        // field, and the "Visibility" items after it apply to that field until the next name
        // appears.
        private void LoadVisibleButtons(string settingsJson)
        {
            // recentKeys is rebuilt from scratch, so it ends up listing only the fields marked
            // visible in this settings string; missing or empty "Controls" leaves it empty.
            recentKeys.Clear();
            var settings = new Velrinex.Client.Common.Json.JsonElement(settingsJson);
            if (!settings.Values.ContainsKey("Controls"))
                return;
            var ret = settings.Values["Controls"].Elements;
            if (ret == null)
                return;
            if (ret.Any())
            {
                string fieldName = string.Empty;
                var converter = new DevExpress.Xpf.Core.BoolToVisibilityConverter();
                foreach (var item in ret)
                {
                    if (item.Name == "DBColumnName")
                    {
                        fieldName = item.AsString();
                        continue;
                    }

                    if (item.Name != "Visibility")
                        continue;

                    var visible = (Visibility)converter.Convert(item.Value, typeof(Visibility), null, null);
                    // A visibility that comes before any field name has nothing to apply to and is
                    // skipped.
                    if (string.IsNullOrEmpty(fieldName))
                        continue;

                    if (visible == Visibility.Visible)
                        recentKeys.Add(fieldName);

                    // Only user controls that implement IVelrinexControl with a matching ControlID
                    // are affected; fields with no such control still count toward recentKeys.
                    var usc = this.FindVisualChildren<UserControl>().FirstOrDefault(x => x is IVelrinexControl control && control.ControlID == fieldName);
                    if (usc == null)
                        continue;

                    // A null value stores IsActive = null, leaving the field's visibility
                    // undecided instead of forcing it shown or hidden.
                    if (item.Value == null)
                    {
                        if (!Entries.Any(x => x.Button is IVelrinexControl control && control.ControlID == fieldName))
                        {
                            Entries.Add(new DesktopExtensionItem { Button = usc, Visible = null });
                        }
                        else
                        {
                            Entries.First(x => x.Button is IVelrinexControl control && control.ControlID == fieldName).Visible = null;
                        }
                    }
                    else if (!Entries.Any(x => x.Button is IVelrinexControl control && control.ControlID == fieldName))
                    {
                        Entries.Add(new DesktopExtensionItem { Button = usc, Visible = visible == Visibility.Visible });
                    }
                    else
                    {
                        var entry = Entries.First(x => x.Button is IVelrinexControl control && control.ControlID == fieldName);
                        usc.Visibility = visible;
                        entry.Visible = visible == Visibility.Visible;
                    }
                }
            }
        }

        // notActive = true keeps the generated setting's current IsActive instead of copying this
        // view's.
        public async Task LoadLuaExtensionsAsync(bool notActive = false)
        {

            if (CurrentBusinessObj == null)
                return;

            var setting = LuaExtensionController.GenerateUserExtension(CurrentBusinessObj, CurrentBusinessObj.DataRow, CreateDetailView(CurrentAppBusinessObject, null, CurrentBusinessObj));

            // IsActive is read on the UI thread; when called from another thread the copy is
            // marshalled through the dispatcher and awaited.
            if (!Dispatcher.CheckAccess())
                await Dispatcher.BeginInvoke(() =>
                {
                    if (!notActive)
                        setting.IsActive = this.IsActive;
                   System.Threading.SynchronizationContext.SetSynchronizationContext(System.Windows.Threading.DispatcherSynchronizationContext.Current);
                });
            else
            {
                if (!notActive)
                    setting.IsActive = this.IsActive;
              
            }


            // Without a "DataLayer.CalculatedBalance" extension, a NetAmount of exactly 0 triggers
            // a layout pass, always on the UI thread; non-decimal or missing values are ignored.
            if (setting.Extensions.FirstOrDefault(x=> x.LuaExtensionName == "DataLayer.CalculatedBalance") == null)
            {
                var dt = CurrentBusinessObj.DataTable;
                var co = dt.FindColumn("NetAmount");
                if (co != null && CurrentBusinessObj.DataRow[co] is decimal)
                {
                    if ((decimal)CurrentBusinessObj.DataRow[co] == (decimal)0)
                    {
                        if (Dispatcher.CheckAccess())
                        {
                            UpdateLayout();
                        }
                        else
                        {
                                // This dispatch is not awaited, so the method can return before
                                // the layout update runs.
                                Dispatcher.BeginInvoke(() =>
                            {
                                UpdateLayout();
                            });
                        }
                    }
                }
            }
        }

        #endregion Methoden (public)
    }
}
