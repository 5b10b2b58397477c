/*
 * Opens a grid for a given object inside the desktop control, either reusing the grid already
 * shown for that object's name or building a new one. A new grid is prepared and moved to (unless
 * embedded), gets its loaded handler, runs FirstInit, and is wired to the desktop's detail, close,
 * unload and refresh handlers only when FirstInit produced a CurrentGrid. Both paths then update
 * the breadcrumb with the current title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;


namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent
    {
        /// <summary>
        /// Returns the reused or newly built grid; the result is null when the shown content is not
        /// a VelrinexGrid. Any exception is logged under "Init Form Data" and rethrown, so the
        /// closing log line only appears on success.
        /// </summary>
        private async Task<VelrinexGrid> GridNavigateToDetail(VelrinexObject obj, Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable? fromRecord = null,
            bool clearExistingFilterText = false, bool isEmbedded = false, bool bOpen = false,
            SettingObjectModel? selectedSetting = null, string? tabHeaderText = "", Dictionary<string, object>? variables = null)
        {
            VelrinexGrid? newGrid = null;
            this.Log(string.Format("Opening grid for {0}", obj.Name), null, "Init Form Data", LogType.Information);
            // Set before the try block, so the flag stays set even when opening fails.
            this.focusRequested = true;
            try
            {
                // The reuse check looks only at obj.Name, so isEmbedded, bOpen, tabHeaderText and
                // variables have no effect on this path.
                if (await this.IsAlreadyShownAsync(obj.Name))
                {
                    if (clearExistingFilterText)
                        this.FilterTextBox.Text = string.Empty;
                    // The as-cast yields null when the content is another control, so FromRecord
                    // is assigned only after the null check below.
                    newGrid = this.Content as VelrinexGrid;
                    if (newGrid != null)
                    {
                        newGrid.FromRecord = fromRecord;
                        // A view is reapplied only when a setting is passed; otherwise the grid
                        // keeps its current view and is just refreshed.
                        if (selectedSetting != null)
                            newGrid.InitSimpleList(selectedSetting, "Default View", false);
                        await newGrid.RefreshAsync(false);
                    }
                }
                else
                {
                    if (clearExistingFilterText)
                        this.FilterTextBox.Text = string.Empty;
                    newGrid = new VelrinexGrid(this);
                    newGrid.FromRecord = fromRecord;
                    // An embedded grid skips PrepareInit and MoveToGridAsync, so the desktop does
                    // not move to it, but it still goes through FirstInit.
                    if (isEmbedded)
                    {
                        newGrid.IsEmbedded = true;
                    }
                    else
                    {
                        newGrid.PrepareInit(this.Connector, obj.TableName, obj.ObjectId);
                        await this.MoveToGridAsync(newGrid, obj.ParentId, obj, true);
                    }
                    // Loaded is hooked before FirstInit runs.
                    newGrid.Loaded += this.OnViewLoaded;
                    newGrid.ObjectName = obj.Name;
                    await newGrid.FirstInit(this.Connector, obj.TableName, obj.ObjectId, obj.Filter, GridType.Normal, bOpen, fromRecord, this.IsReadOnlyMode, selectedSetting, tabHeaderText, variables);

                    // When FirstInit leaves CurrentGrid null, the grid is still returned but has
                    // no detail, close, unload or refresh handlers, and the buttons are not
                    // refreshed.
                    if (newGrid.CurrentGrid != null)
                    {
                        newGrid.ShowDetailRecord += MyGrid_ShowDetailRecord;
                        newGrid.NewDetailRecord += MyGrid_NewDetailRecord;
                        newGrid.CloseMe += MyGrid_CloseMe;
                        newGrid.Unloading += this.HandleUnloadAsync;
                        newGrid.AfterRefresh += this.HandleDesktopLoaded;
                        if (!isEmbedded)
                            this.RefreshButtons();
                    }
                }

                // No breadcrumb change is made when CurrentTitle is null.
                string? title = this.CurrentTitle;
                if (title != null)
                {
                    // For example, with TagList holding a single app-link tag and detailCounter
                    // equal to 1, index 0 becomes a plain tag with Identifier 0 and the title as
                    // caption.
                    if (this.BreadCrumb.TagList.Count > 0 && this.BreadCrumb.TagList[0] is TagAppLinkViewModel && this.detailCounter == 1)
                    {
                        this.BreadCrumb.TagList[0] = new TagViewModel { Identifier = 0, Caption = title };
                    }
                    // A tag with Identifier detailCounter is added only when no existing tag
                    // passes IsSelectedTag, so opening the same grid again does not add a
                    // duplicate.
                    if (!this.BreadCrumb.TagList.Any(this.IsSelectedTag))
                    {
                        this.BreadCrumb.TagList.Add(new TagViewModel { Identifier = this.detailCounter, Caption = title });
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex, "Init Form Data", ErrorCategory.Desktop);
                throw;
            }
            this.Log("Grid opened", null, "Init Form Data", LogType.Information);
            return newGrid;
        }
    }
}
