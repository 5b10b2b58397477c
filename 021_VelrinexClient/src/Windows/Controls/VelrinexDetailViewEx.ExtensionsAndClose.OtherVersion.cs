/*
 * Loads, caches and runs desktop extensions for the detail view, and handles its close, cancel and
 * refresh steps. LoadExtensions gathers extensions from one or two database loads into a list
 * sorted by sequence and stores a copy per active control. SaveExtensions and rebuildDashboardVars
 * write the view model's current lists back into the same per-control dictionaries. Two click
 * timers re-enable double-click and may run the pending extension against the current row. Close
 * helpers prompt the user or skip the prompt in unattended shutdown, and can reset the data
 * source's initial check on a separate thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
	{
        #region Core

        /// <summary>
        /// Returns null unless the selected tab sits in a DXTabControl placed inside a LayoutGroup.
        /// Otherwise it returns the first child of the selected inner tab group, and only if that
        /// child is a VelrinexGrid.
        /// </summary>
        private VelrinexGrid GetActiveGrid()
        {
            DXTabItem item = SelectedTabItem as DXTabItem;
            if (!((item?.Parent as DXTabControl)?.Parent is LayoutGroup))
                return null;
            LayoutGroup innerGroup = (item.Owner?.Parent as LayoutGroup)?.SelectedTabChild as LayoutGroup;
            if (innerGroup == null || innerGroup.Children.Count <= 0)
                return null;
            return innerGroup.Children[0] as VelrinexGrid;
        }

        #endregion
        #region Main Members properties

        public string GetCaption(string objectCaption)
        {
            // The placeholder is this type's full name in braces. For example,
            // "{Velrinex.Client.Windows.Controls.VelrinexDetailViewEx}" in the caption becomes
            // captionSuffix.
            return objectCaption.Replace("{" + typeof(VelrinexDetailViewEx).FullName + "}", captionSuffix);
        }

        /// <summary>
        /// Compares with ordinal string equality in a linear scan, so the list keeps only the first
        /// occurrence of each group, in the order first seen.
        /// </summary>
        private void AddItemToList(ICollection<string> list, string propertyGroup)
        {
            if (!list.Any(item => item == propertyGroup))
                list.Add(propertyGroup);
        }

        /// <summary>
        /// Walks every child under the layout root, keeps the controls that implement
        /// IFormDesignerControlWithFont and flattens their properties. For example, groups "Font",
        /// "Color", "Font" give ["Font", "Color"].
        /// </summary>
        public List<string> GetPropertyGroups()
        {
            List<string> result = new List<string>();
            foreach (Forms.FormDesignerControlProperty prop in ((IEnumerable)layoutControl.GetGroupAtLayoutRoot().Children.GetAllChildren()).OfType<Forms.IFormDesignerControlWithFont>().SelectMany(item => item.GetProperties()))
            {
                this.AddItemToList(result, prop.Group);
            }
            return result;
        }
        #endregion
        #region Events

        private void _extensionClickTimeoutTimer_Tick(object sender, EventArgs e)
        {
            // Without a repository context the handler returns before stopping closeTimer, so a
            // running timer keeps ticking and double-click stays blocked.
            if (this.EntityFrameworkRepositoryContext == null)
                return;
            DispatcherTimer d = closeTimer;
            if (d != null)
                d.Stop();
            _allowDoubleClick = true;
            // Runs the pending extension against the data source's current row, passing this
            // view's caption.
            ViewModel.PendingExtension.Run(FullCtrlDataSource.CurrentRow, caption);
        }

        private void _extensionClickTimer_Tick(object sender, EventArgs e)
        {
            // Stopping firstTimer makes the re-enable happen once per start of that timer.
            DispatcherTimer d = firstTimer;
            if (d != null) d.Stop();
            this._allowDoubleClick = true;
        }

        private void rebuildDashboardVars(object activeControl)
        {
            if (activeControl == null)
                return;
            // Stores a copy of the current variables, replacing any earlier snapshot for the same
            // control.
            dashboardVariablesByControl[activeControl] = ViewModel.DashboardVariables.ToList();
        }

        private void SaveExtensions(object activeControl)
        {
            if (activeControl == null)
                return;

            // A field is keyed by its parent control, so all fields of one control share one
            // stored extension list.
            if (activeControl is VelrinexControlField controlField)
                activeControl = controlField.ParentControl;
            // ToList stores a separate list, taken before the message branch below can call
            // ClearExtensionViewModels.
            extensionViewModels[activeControl] = ViewModel.Extensions.ToList();

            // No message is shown when both the focused control and the first child grid are
            // VelrinexGrids, or when neither is.
            if (focusedControl is VelrinexGrid && this.GetFirstChildGrid() is VelrinexGrid)
                return;

            if (focusedControl != null && !(focusedControl is VelrinexGrid) && this.GetFirstChildGrid() != null && !(this.GetFirstChildGrid() is VelrinexGrid))
                return;

            // The message is also shown when either control is null, since neither guard above
            // matches a null.
            this.ShowMessageBox(typeof(VelrinexDetailViewEx).FullName + ".SaveExtensions_Einkommendes_Control_ist_keine_Grid", null, "ACHTUNG");
            ClearExtensionViewModels(ViewModel.Extensions);
        }


        private async Task LoadActiveControlExtensions(object activeControl)
        {
            if (activeControl != null)
                await LoadExtensions(activeControl);
        }

        #endregion
        #region Extension

        /// <summary>
        /// The whole load runs inside the GetPropertyDisposing scope, which is disposed even if a
        /// load throws.
        /// </summary>
        public async Task LoadExtensions(object activeControl)
        {
            using (this.GetPropertyDisposing())
            {
                // Extensions from both loads are merged here by sequence number; equal sequences
                // are all kept.
                var swColl = new SortedListWithDuplicateKeys<int, DesktopExtensionViewModel>();
                var swCollDashboardVariables = new SortedListWithDuplicateKeys<int, DashboardVariableWithValueViewModel>();

                // Local extensions load only for a VelrinexGrid, and only when its source is not a
                // ServerConnectorDataTable, or when there is no repository context or server
                // search is off. In test mode the non-ServerConnectorDataTable case is enough on
                // its own. The "as" cast gives null for any other context type, and reading
                // ServerConnectorBase then throws.
                if ((this.LocalUserDefinedContext.BeInTest && activeControl is VelrinexGrid element && element.ItemsSource is not ServerConnectorDataTable) || ((activeControl is VelrinexGrid grid && (grid.ItemsSource is not ServerConnectorDataTable || (this.EntityFrameworkRepositoryContext == null || !(this.EntityFrameworkRepositoryContext as LocalRepositoryContext).ServerConnectorBase.IsServerSearchActive)))))
                {
                    // Each built part is passed to PartFinished with its sequence, so local and
                    // record-type extensions end up interleaved by sequence rather than by which
                    // load delivered them.
                    var loadedLocalExtensions = await DataCommands.SolutionManagementCommands.DesktopExtensions.GetFromDBAndBuildAsync(this, null, null);
                    await loadedLocalExtensions.WithCallBackFunc(PartFinished);
                    try
                    {
                        if (IsExtensionReplaced)
                            ReplaceUserExtensions();
                    }
                    catch (Exception exc)
                    {
                        // A failure while replacing user extensions is reported and the load
                        // continues with the record-type extensions.
                        this.ShowGrenzfallException(exc, $"{typeof(VelrinexDetailViewEx).FullName}.Resources_Out_Grenzfallexeption", "LoadExtensions");
                    }
                }

                // Loads extensions for the active record's runtime type; a null active record
                // throws here.
                var loadedExtensions = await DataCommands.SolutionManagementCommands.DesktopExtensions.GetFromDBAndBuildAsync(this.GetActiveRecord().GetType(), this);
                await loadedExtensions.WithCallBackFunc(PartFinished);

                // Nothing is added or stored for the control when no part delivered any extension.
                if (swColl.Count > 0)
                {
                    ExtensionsCollection.AddRange(swColl.Select(item => item.Value));
                    extensionViewModels.Add(activeControl, ExtensionsCollection.ToList());
                }

                if(swCollDashboardVariables.Count > 0)
                {
                    DashboardVariablesCollection.AddRange(swCollDashboardVariables.Select(item => item.Value));
                    dashboardVariablesByControl.Add(activeControl, DashboardVariablesCollection.ToList());
                }

                void PartFinished(int sequence, IEnumerable<DesktopExtensionViewModel> list)
                {
                    // A part without a list adds nothing.
                    if (list == null)
                        return;

                    foreach (DesktopExtensionViewModel item in list)
                        swColl.Add(sequence, item);
                }
            }
        }
        #endregion
		#region Close

        public async Task CancelEdit(bool fromDesignMode)
		{
            // Only switches an existing data source to cancel immediately; nothing is awaited.
            ServerConnectorDataTable dataSource = FullCtrlDataSource;
            if (dataSource != null)
                (dataSource as ServerConnectorDataTable).CancelBehavior = CancelBehaviorType.CancelImmediately;
		}

        private bool Confirm()
        {
            // Returns true only for Yes.
            return VelrinexMessageBox.Show(ConfirmationQuestion, MessageBoxButton.YesNo, MessageBoxImage.None, null, true) == MessageBoxResult.Yes;
        }

		public async Task<bool> CheckClose()
		{
            // The close is always allowed; OnClosing runs first.
            OnClosing();
			return true;
		}
        #endregion
        #region methods
        public static MessageBoxResult ShowSaveDialog(string saveQuestion)
        {
            MessageBoxResult result;
            // During an unattended session shutdown the dialog would block, so No is returned and
            // nothing is saved.
            if (SessionState.IsClosing && SessionState.IsUnattended)
                result = MessageBoxResult.No;
            else
                result = VelrinexMessageBox.Show(saveQuestion, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true);
            return result;
        }

        private void CancelEditFromClose()
        {
            try
            {
                // Clears InitialCheckState; any exception is reported instead of ending the
                // thread.
                var dataSource = FullCtrlDataSource;
                if (dataSource != null)
                    dataSource.InitialCheckState = false;
            }
            catch (Exception ex)
            {
                this.ShowGrenzfallException(ex, $"{GetType().FullName}.Resources_Out_Deactivate_ServerCheck");
            }
        }

        private void ThreadedCancelEditFromClose()
        {
            // Starts without waiting for the thread, so the caller continues before the reset is
            // done.
            Thread t = new Thread(CancelEditFromClose);
            t.Priority = ThreadPriority.BelowNormal;
            t.Start();
        }
        #endregion

        #region Lua Extension

        [UsedByPlugins]
        public async Task Refresh(bool bRefreshGrids,bool force = false)
        {
            // Does nothing unless the layout root holds child groups, a tab is selected and
            // bRefreshGrids is true.
            if (layoutControl.GetGroupAtLayoutRoot().Groups.Count > 0 && SelectedTabItem != null)
            {
                // GetActiveGrid walks the layout tree again for each call.
                if (GetActiveGrid() != null && bRefreshGrids)
                    GetActiveGrid().Refresh(force: force);
            }
        }
        #endregion
    }
}
