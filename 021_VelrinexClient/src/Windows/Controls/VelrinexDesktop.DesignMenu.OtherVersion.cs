/*
 * Builds and shows the design popup menu for the desktop's current view. One server-backed data
 * table with two requested fields is opened with a filter chosen from whichever view is active:
 * dashboard, detail view, grid, scheduler or pivot grid. Its rows become entries under a saved
 * group, placed after a group holding one fixed item. When a grid is the target, the same table is
 * reopened with a second filter to fill a detail-views group. The menu's DoMethod and DoDelete
 * events are wired to this control's handlers before it is shown at the mouse.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        private async Task ShowDesignMenuAsync()
        {
            try
            {
                var popupMenu = new VelrinexPopupMenu();

                // Rows are later read back by these same two lookup names, so the field list and
                // the row reads must stay in step.
                var fieldNames = new cFieldNames
                {
                    NameLookup.Get(17076),
                    NameLookup.Get(6404)
                };

                var dataTable = new ServerConnectorDataTable(this.Connector, NameLookup.Get(17140), fieldNames);
                var filter = new cFilter();

                // Only the first matching branch adds comparisons, so the order matters: the
                // desktop's own dashboard wins over a detail view's content, and DataGrid is
                // checked before a plain detail view, the scheduler or a pivot grid.
                var dashboard = this.Content as VelrinexDashboardOld;
                if (dashboard != null)
                {
                    // Every branch follows one pattern: a first comparison without a conjunction,
                    // then a second joined with AND.
                    filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17108), eFieldComparison.Equal, dashboard.ResourceName));
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.Get(17088), eFieldComparison.Equal, NameLookup.Get(81888)));
                }
                else if (this.ActiveDetailViewEx?.Content is VelrinexDashboardOld)
                {
                    filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17108), eFieldComparison.Equal, ((VelrinexDashboardOld)this.ActiveDetailViewEx.Content).ResourceName));
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.Get(17088), eFieldComparison.Equal, NameLookup.Get(81888)));
                }
                else if (this.ActiveDetailViewEx?.Content is VelrinexGrid)
                {
                    var detailGrid = (VelrinexGrid)this.ActiveDetailViewEx.Content;

                    // Unlike the dashboard branches, the grid's resource name is turned into a
                    // database object GUID by the connector before comparison.
                    filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17108), eFieldComparison.Equal, this.Connector.GetDatabaseObjectGUID(detailGrid.DataTable.ResourceName)));
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.Get(17088), eFieldComparison.Equal, string.Concat(detailGrid.DesignPrefix, detailGrid.DesignName)));
                }
                else if (this.DataGrid != null)
                {
                    // This compares against the desktop's own ResourceName, not a name taken from
                    // the grid.
                    filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17108), eFieldComparison.Equal, this.Connector.GetDatabaseObjectGUID(this.ResourceName)));

                    if (this.DataGrid.IsDesignGrid)
                    {
                        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.Get(17088), eFieldComparison.Equal, string.Concat(this.DataGrid.DesignPrefix, this.DataGrid.DesignName)));
                    }
                    else if (this.DataGrid.isDragging)
                    {
                        // While dragging, the grid's layout filter supplies the second comparison
                        // instead of a fixed value.
                        filter.Comparisons.Add(this.DataGrid.LayoutFilter.GetFilterComparison());
                    }
                    else
                    {
                        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.Get(17088), eFieldComparison.Equal, NameLookup.Get(17128)));
                    }
                }
                else if (this.ActiveDetailViewEx != null)
                {
                    filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17108), eFieldComparison.Equal, this.Connector.GetDatabaseObjectGUID(this.ResourceName)));
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.Get(17088), eFieldComparison.Equal, NameLookup.Get(91126)));
                }
                else if (this.SchedulerControl != null)
                {
                    filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17108), eFieldComparison.Equal, NameLookup.Get(21458)));
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.Get(17088), eFieldComparison.Equal, NameLookup.Get(5044)));
                }
                else if (this.Content is PivotGrid.PivotGrid)
                {
                    var pivotGrid = (PivotGrid.PivotGrid)this.Content;

                    // The pivot grid branch uses its LayoutName as the compared value, and its
                    // layout filter supplies the second comparison.
                    filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17108), eFieldComparison.Equal, pivotGrid.LayoutName));
                    filter.Comparisons.Add(pivotGrid.LayoutFilter.GetComparison());
                }

                // If no branch matched, the filter has no comparisons and the table is opened with
                // it as is.
                await dataTable.Open(filter, null);

                popupMenu.AddGroup(NameLookup.Get(47390), LanguageStringsClient.GKDesignMenuNew);
                // Groups[0] is the group just added, since the menu was created empty in this
                // method.
                popupMenu.Additem(popupMenu.Groups[0], string.Empty, NameLookup.Get(91584), null);

                if (dataTable.Table.Rows.Count > 0)
                {
                    // Group index 1 exists only when saved rows were found; the later code
                    // therefore avoids fixed indexes.
                    popupMenu.AddGroup(NameLookup.Get(207070), LanguageStringsClient.GKDesignMenuSaved);

                    foreach (IDataRow row in dataTable.Table.Rows)
                    {
                        popupMenu.Additem(popupMenu.Groups[1], row[NameLookup.Get(17076)].ToString(), row[NameLookup.Get(6404)].ToString(), null);
                    }
                }

                // This mirrors the grid cases above: a DataGrid that is not dragging, or a grid
                // shown in the active detail view.
                if ((this.DataGrid != null && !this.DataGrid.isDragging) || this.ActiveDetailViewEx?.Content is VelrinexGrid)
                {
                    // A fresh filter replaces the first one, and reopening the same dataTable
                    // replaces the rows already listed.
                    filter = new cFilter();

                    // With an empty ResourceName only the AND comparison is added, so it becomes
                    // the filter's sole comparison.
                    if (!string.IsNullOrEmpty(this.ResourceName))
                    {
                        filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17108), eFieldComparison.Equal, this.Connector.GetDatabaseObjectGUID(this.ResourceName)));
                    }

                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.Get(17088), eFieldComparison.Equal, NameLookup.Get(17182)));

                    await dataTable.Open(filter, null);

                    // The group and its "new detail view" entry are added even when no detail
                    // views exist yet, so the first one can be created.
                    popupMenu.AddGroup(NameLookup.Get(11404), LanguageStringsClient.GKDesignMenuDetailViews);

                    List<VelrinexPopupMenuGroup> groups = popupMenu.Groups;
                    // The last group is the detail-views group, at index 1 or 2 depending on
                    // whether the saved group was added.
                    popupMenu.Additem(groups[groups.Count - 1], NameLookup.Get(170948), LanguageStringsClient.GKDesignMenuNewDetailView, NameLookup.Get(11404));

                    foreach (IDataRow row in dataTable.Table.Rows)
                    {
                        groups = popupMenu.Groups;
                        popupMenu.Additem(groups[groups.Count - 1], row[NameLookup.Get(17076)].ToString(), row[NameLookup.Get(6404)].ToString(), NameLookup.Get(11404));
                    }
                }

                popupMenu.Caption = NameLookup.Get(5200);
                popupMenu.Width = 250d;
                // Handlers are attached only after all items exist and before Show, so no
                // selection can happen without them.
                popupMenu.DoMethod += this.DesignMenu_DoMethod;
                popupMenu.DoDelete += this.DesignMenu_DoDelete;
                popupMenu.Show(this.ButtonDesign, null, PlacementMode.Mouse);
                popupMenu.Focus();
                // StaysOpen is set to false only after Show and Focus.
                popupMenu.StaysOpen = false;
            }
            catch (Exception ex)
            {
                // Any failure while building the filter, opening the table or showing the menu is
                // caught here. It is passed to ExceptionMessage.Handle with this control, so it
                // does not leave the returned task faulted.
                ExceptionMessage.Handle(this, ex, NameLookup.Get(207088));
            }
        }
    }
}
