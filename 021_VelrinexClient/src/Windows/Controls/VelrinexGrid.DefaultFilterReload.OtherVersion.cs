/*
 * Reloads the grid and sets its hierarchy mode from dashboard variables.
 * ReloadWithDefaultFilterAsync clears the rows and calls LoadGridAsync with the grid's table,
 * database and usage settings plus the trimmed default filter name, holding the busy indicator
 * throughout and logging and showing any failure. ApplyHierarchyFromVariablesAsync reads the
 * hierarchy key from the dashboard variables, picks tree, flat or master-detail, and for
 * master-detail opens the detail named by the detail key.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Forms;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer,
        ITransversableElement, IReportUIGrid
    {
        private async Task ReloadWithDefaultFilterAsync()
        {
            try
            {
                BusyIndicator.SetBusy(true);
                // Detaches the current rows so the grid shows none while LoadGridAsync runs.
                this.ControlForm.ItemsSource = null;

                // A whitespace-only name counts as no filter: "  " trims to length 0 and loads
                // with null, while " Open " is passed as "Open".
                if (defaultFilterName.Trim().Length == 0)
                {
                    await LoadGridAsync(this.ControlForm.TableName, this.ControlForm.DatabaseName, this.ControlForm.DataUsageProcess,
                        null, currentGridType, true, this.Desktop, this.GridSettings);
                }
                else
                {
                    await LoadGridAsync(this.ControlForm.TableName, this.ControlForm.DatabaseName, this.ControlForm.DataUsageProcess,
                        defaultFilterName.Trim(), currentGridType, true, this.Desktop, this.GridSettings);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(this, "Reloading the grid failed.", ex, "ReloadWithDefaultFilterAsync");
                DefaultMessageBox.ShowMessageBox(ErrorMessages.Unexpected + ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so the indicator is not left busy.
                BusyIndicator.SetBusy(false);
            }
        }

        private async Task ApplyHierarchyFromVariablesAsync(bool open)
        {
            // With no variables the current GridHierarchyType is kept, unlike a missing hierarchy
            // key, which forces Flat.
            if (this.dashboardVariables.Count <= 0)
                return;

            JsonElement lVariables = GetDashboardVariables();

            if (!lVariables.Elements.Exists("hierarchy-key"))
            {
                GridHierarchyType = GridHierarchyType.Flat;
                return;
            }

            string lsHierarchy = lVariables.Elements["hierarchy-key"].Value.ToString();

            // Matching ignores case, so "TREE-VALUE" selects TreeView; any other unlisted value
            // leaves GridHierarchyType unchanged.
            if (string.Equals(lsHierarchy, "tree-value", StringComparison.OrdinalIgnoreCase))
            {
                GridHierarchyType = GridHierarchyType.TreeView;
            }
            else if (string.Equals(lsHierarchy, "flat-value", StringComparison.OrdinalIgnoreCase))
            {
                GridHierarchyType = GridHierarchyType.Flat;
            }
            else if (string.Equals(lsHierarchy, "master-detail-value", StringComparison.OrdinalIgnoreCase))
            {
                GridHierarchyType = GridHierarchyType.MasterDetail;

                // Without a detail key, master-detail mode is set but no detail is opened; open
                // reaches OpenDetailAsync only here.
                if (lVariables.Elements.Exists("detail-key"))
                {
                    string lsDetail = lVariables.Elements["detail-key"].Value.ToString();
                    await OpenDetailAsync(lsDetail, open);
                }
            }
        }
    }
}
