/*
 * Handles tab switches in the detail layout. It first waits briefly for the layout to get a data
 * context. Then, if isDirty is set, selecting the main group shows it again, and selecting a child
 * tab inside a refreshable tabbed parent refreshes that tab. The second method replaces the view
 * model's dashboard variables with those stored for the active control and then refreshes them.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
    {
        private async void GroupOnActiveTabChanged(object? sender, ValueChangedEventArgs<FrameworkElement> e)
        {
            try
            {
                // Polls at most 20 times, 100 ms apart, so the handler waits up to about two
                // seconds before carrying on anyway.
                var attempt = 0;
                var maxAttempts = 20;
                while (this.layoutControl.DataContext == null && attempt < maxAttempts)
                {
                    await Task.Delay(100);
                    attempt++;
                }

                // attempt equals maxAttempts only when the loop gave up; the handler logs a
                // warning and still continues.
                if (attempt == maxAttempts)
                    this.LogWarning($"The detail layout was still not ready after {maxAttempts} attempts.", null);

                if (!this.isDirty || e.NewValue == null)
                    return;

                var group = e.NewValue as LayoutGroup;
                if (group == null)
                    return;

                if (this.IsMainGroup(group))
                {
                    // isSearchActive is set only when Content is a VelrinexGrid but currentContent
                    // is not.
                    if (this.Content is VelrinexGrid && !(this.currentContent is VelrinexGrid))
                        this.isSearchActive = true;

                    await this.ViewModel.RunSafeAsync(() => this.ShowAsync2(group), true);
                    return;
                }

                // A null OldValue means there was no previous tab, so no refresh is run.
                if (e.OldValue == null)
                    return;

                var parentGroup = group.Parent as LayoutGroup;
                if (parentGroup == null || parentGroup.View != LayoutGroupView.Tabs)
                    return;

                if (!this.IsRefreshableGroup(parentGroup))
                    return;

                // A negative index means the parent has no selected tab.
                if (parentGroup.SelectedTabIndex < 0)
                    return;

                await this.ViewModel.RunSafeAsync(() => this.RefreshAsync(group), true);
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        private async Task UpdateDashboardControlVariablesAsync(object activeControl)
        {
            // With no stored entry, the current variables stay as they are but are still refreshed
            // below.
            if (this.dashboardVariablesByControl.ContainsKey(activeControl))
            {
                this.ViewModel.DashboardControlVariables.Clear();
                foreach (var variable in this.dashboardVariablesByControl[activeControl])
                    this.ViewModel.DashboardControlVariables.Add(variable);
            }

            await this.ViewModel.RefreshVariablesAsync(false);
        }
    }
}
