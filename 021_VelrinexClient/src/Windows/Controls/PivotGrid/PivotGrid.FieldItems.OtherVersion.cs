/*
 * Adapts a DevExpress pivot grid to the dashboard host and applies the host's field settings to
 * the grid's fields. BuildFieldList gathers field definitions from the parent
 * DesktopUserControlExtension model. Refresh, SyncFieldItems and SyncMissingFields then match each
 * grid field to a definition by parsing the field's Name to an integer and comparing it with the
 * definition's Id, and copy over expressions, widths or captions. UpdateReportData stores the grid
 * layout as JSON in ReportData.Report. The export popup menu is built on first use and its Excel
 * and HTML entries write files through GetNextAvailableFileName.
 */
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.PivotGrid.Wrappers;
using Velrinex.Database;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    /// <summary>
    /// Interaktionslogik für PivotGrid.xaml
    /// </summary>
    public partial class PivotGrid : UserControl, IPluginObject, IDesktopUserControlV2, IDesktopUserControlWithSettings, IReportUIGrid
    {
        /// <summary>
        /// Builds the list of field items
        /// </summary>
        private void BuildFieldList()
        {
            // A new list replaces any earlier one on each call. Dashboard fields are added before
            // designer fields, so when both share an Id, FirstOrDefault in the sync methods
            // returns the dashboard entry.
            this.fieldItems = new List<ColumnDefinition2>();

            //Handling Dashboard-Fields
            if (this.FindRelativeParentElement<DesktopUserControlExtension>().Model.FieldModels != null)
                this.fieldItems.AddRange(this.FindRelativeParentElement<DesktopUserControlExtension>().Model.FieldModels.Select(tileField => new ColumnDefinition2(tileField)));

            //Handling Designer-Fields
            if (this.FindRelativeParentElement<DesktopUserControlExtension>().Model.Fields != null)
                this.fieldItems.AddRange(this.FindRelativeParentElement<DesktopUserControlExtension>().Model.Fields.Select(tileField => new ColumnDefinition2(tileField)));
        }

        /// <summary>
        /// Wraps the control's BeginUpdate; each call needs a matching EndUpdate so the grid
        /// resumes redrawing.
        /// </summary>
        private void BeginUpdate()
        {
            this.PivotGridControl.BeginUpdate();
        }

        private void EndUpdate()
        {
            this.PivotGridControl.EndUpdate();
        }


        /// <summary>
        /// Refreshes the dashboard tile
        /// </summary>
        public async Task Refresh()
        {
            //Setting the AllowUnboundExpressionEditor-property
            foreach (PivotGridField pivotGridField in this.PivotGridControl.Fields)
            {
                // This runs even when fieldItems has not been built yet, so every field allows the
                // expression editor regardless of the later matching.
                pivotGridField.AllowUnboundExpressionEditor = true;
            }

            if (this.fieldItems != null)
            {
                //Setting the UnboundExpression for all fields
                foreach (PivotGridField pivotGridField in this.PivotGridControl.Fields)
                {
                    // A grid field named "12" matches the definition with Id 12.
                    var matchingTileField = this.fieldItems.FirstOrDefault(x => x.Id == pivotGridField.Name.ToInt());
                    if (matchingTileField != null && matchingTileField.UserData != string.Empty)
                    {
                        // The stored UserData text becomes the field's unbound expression.
                        pivotGridField.UnboundExpression = matchingTileField.UserData;
                    }
                }
            }
        }

        private void SyncFieldItems()
        {
            foreach (PivotGridField field in this.PivotGridControl.Fields)
            {
                // The null-conditional leaves matchingTileField null when no list exists, so no
                // width is changed.
                ColumnDefinition2 matchingTileField = this.fieldItems?.FirstOrDefault(x => x.Id == field.Name.ToInt());
                // A stored width of 0 or less keeps the grid's current width; a stored width of
                // 120 sets the field to 120.
                if (matchingTileField != null && matchingTileField.Width > 0)
                    field.Width = matchingTileField.Width;
            }
        }


        /// <summary>
        /// Updates the report data
        /// </summary>
        public async Task UpdateReportData()
        {
            //Exporting Settings
            if (this.IsChartVisible)
            {
                // When the chart is visible, the grid control itself is serialized. Otherwise
                // PivotItem is the recorded type and the control is passed as a second source.
                // ClrType keeps the full type name next to Data in the JSON.
                this.ReportData.Report = JsonConvert.SerializeObject(new BasicJsonConverter.JsonObject()
                {
                    ClrType = this.PivotGridControl.GetType()?.FullName,
                    Data = PivotGridSettingsWrapper.From(this.PivotGridControl, null)
                });
            }
            else
            {
                this.ReportData.Report = JsonConvert.SerializeObject(new BasicJsonConverter.JsonObject()
                {
                    ClrType = this.PivotItem.GetType()?.FullName,
                    Data = PivotGridSettingsWrapper.From(this.PivotItem, this.PivotGridControl)
                });
            }
        }

        public void ShowUnboundExpressionEditor(PivotGridField field)
        {
            this.PivotGridControl.ShowUnboundExpressionEditor(field);
        }

        /// <summary>
        /// BuildFieldList must run first because Refresh matches grid fields against fieldItems. As
        /// async void, callers cannot await completion.
        /// </summary>
        public async void InitializeFields(
            Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable dataTable)
        {
            this.BuildFieldList();
            await this.Refresh();
        }

        private KeyValuePair<string, cField>[] GetFieldPairs()
        {
            // Returns the DataTable entries accepted by IsEligibleField as an array of name and
            // cField pairs.
            return this.DataTable!.Fields.Where(IsEligibleField).ToArray();
        }

        private void SyncMissingFields()
        {
            foreach (var field in this.PivotGridControl.Fields)
            {
                // fieldItems is dereferenced directly, so BuildFieldList must have run before this
                // method.
                ColumnDefinition2 matchingTileField = this.fieldItems.FirstOrDefault(x => x.Id == field.Name.ToInt());
                // A caption is replaced only by a non-empty UnitName.
                if (matchingTileField != null && !string.IsNullOrEmpty(matchingTileField.UnitName))
                    field.Caption = matchingTileField.UnitName;
            }
        }

        internal DesktopExtensionViewModel CreateExtensionViewModel()
        {
            DesktopExtensionModel model = new DesktopExtensionModel();
            // The same literal is used as Header and TypeName, while Description is localized.
            model.Header = "Neue DataGridView";
            model.TileColor = new ColorWrapper() { Type = TileColor.PlacidBlue };

            DesktopExtensionViewModel extension = new DesktopExtensionViewModel(model);
            // The extension's refresh action is wired to this control's RefreshLayout.
            extension.RefreshAction = RefreshLayout;
            extension.TypeName = "Neue DataGridView";
            extension.HybridMode = true;
            extension.Description = Program.Localized("Pivot-Tabelle");

            return extension;
        }


        private void Export()
        {
            // The menu is built once and then shown at the mouse position relative to the grid.
            this.SetupMenus();
            this.PopupMenu.Show(PivotGridControl, PivotGridControl, PlacementMode.Mouse);
        }

        private void SetupMenus()
        {
            // Returning early on later calls keeps one menu and prevents HandlePopupMenuAction
            // from being subscribed more than once.
            if (this.PopupMenu != null)
                return;

            this.PopupMenu = new Velrinex.Forms.VelrinexPopupMenu();
            this.PopupMenu.AddGroup("Export", Program.Localized("Pivot-Tabelle"));
            // Groups[0] is the group added just above, so this call must stay after
            // AddTitleMenu.
            this.PopupMenu.Additem(this.PopupMenu.Groups[0], "Excel", Program.Localized("Als Excel-Datei exportieren ..."), null);
            this.PopupMenu.Additem(this.PopupMenu.Groups[0], "Html", Program.Localized("Als HTML-Datei exportieren ..."), null);
            this.PopupMenu.Additem(this.PopupMenu.Groups[0], "Print", Program.Localized("Drucken ..."), null);
            // The handler receives the index of the chosen item.
            this.PopupMenu.DoMethod += this.HandlePopupMenuAction;
        }

        private async void HandlePopupMenuAction(object sender, Velrinex.Forms.PopupMenuDoMethodEventArgs e)
        {
            // The translated base name and the LocalTemp device are passed with each export's
            // extension to GetNextAvailableFileName.
            string fileName = "Neue DataGridView".Translate(14); //Sets the file name
            StorageDevice_Enum storageDevice = StorageDevice_Enum.LocalTemp; //Sets the storage position
            
            // Indexes follow the order of the Additem calls in SetupMenus: 0 is Excel and 1 is
            // Html.
            switch (e.PassedIndex)
            {
                case 0: //XLSX
                    this.PivotGridControl.ExportToXlsx(this.GetNextAvailableFileName(fileName, storageDevice, "xlsx"));
                    break;
                case 1: //HTML
                    this.PivotGridControl.ExportToHtml(this.GetNextAvailableFileName(fileName, storageDevice, "html"));
                    break;
            }
        }

        /// <inheritdoc />
        public void CloseSettings()
        {
            // Clearing IsChartVisible also makes UpdateReportData serialize PivotItem instead of
            // the grid control.
            this.IsChartVisible = false;
        }
    }
}
