/*
 * Shows business-intelligence reports picked from a tree list, and swaps the displayed content
 * (ActiveControl) between the plain grid, the pivot grid, the chart and a waiting dialog. A mouse
 * click or the CalculateRow event reads the chosen report. An unloaded report is started with
 * Execute, and its result is passed to the waiting dialog, which gets wait_OnDone subscribed to
 * its OnDone event. A loaded report is shown at once, with its filter fields filled unless it is a
 * pivot grid. BuildObjectFields adds one fixed report definition to BIObjects, and Dispose drops
 * the control's references.
 */
using DevExpress.Xpf.PivotGrid.Printing;
using DevExpress.Xpf.Charts;
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;


namespace Velrinex.Client.Windows.Controls
{
    [UsedByPlugins]
    public partial class VelrinexBI : UserControl, IPluginObject, IDesktopUserControl, IDisposable
    {
        /// <summary>
        /// Backs ActiveFields, grid and GetDataTable, each of which yields null while this is
        /// unset.
        /// </summary>
        private VelrinexGrid dataGrid;
        private VelrinexDesktop desktop;
        /// <summary>
        /// Configured for printing in Pivotgrid_Loaded and shown for loaded pivot reports; Dispose
        /// sets it to null.
        /// </summary>
        private PivotGridControl pivotGrid;
        /// <summary>
        /// Shown while a report executes; its message and BIObjectNotComplete flag are reset once a
        /// loaded report is displayed.
        /// </summary>
        private LoadingControl.WaitingDialog waitingDialog;

        public VelrinexBIObjects BIObjects { get; set; }
        public UIElement ActiveControl { get; set; }
        public VelrinexBIObject ActiveBIObject
        {
            get
            {
                // Null or empty selection both mean no active report; otherwise the first selected
                // row is taken, and it must be a ReportObject holding a VelrinexBIObject or the
                // cast throws.
                if (treeListView1.SelectedRows == null)
                    return null;
                if (treeListView1.SelectedRows.Count <= 0)
                    return null;
                return ((ReportObject)(this.treeListView1.SelectedRows[0])).Executor;
            }
        }
        public cFields ActiveFields
        {
            // Null while dataGrid is unset; the null check covers only dataGrid, not its connector
            // table.
            get { return dataGrid?.ConnectorDataTable.Fields; }
        }
        public bool IsCloseable => true;
        public VelrinexDesktop Desktop
        {
            get { return desktop; }
            // The value must not be null, because the setter calls UpdateLayout and
            // InvalidateVisual on it right away.
            set
            {
                desktop = value;
                desktop.UpdateLayout();
                desktop.InvalidateVisual();
            }
        }
        /// <summary>
        /// Empty body, so a call leaves keyboard focus where it is.
        /// </summary>
        public void Focus() { }
        /// <summary>
        /// Clears only these references and requests a layout pass; dataGrid and waitingDialog keep
        /// their values, and no handlers are unsubscribed.
        /// </summary>
        public void Dispose()
        {
            Connector = null;
            Events = null;
            desktop = null;
            BIObjects = null;
            pivotGrid = null;
            UpdateLayout();
        }
        private async void TreeListView1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The 100 ms delay on a pool thread lets the click's selection change land before
            // SelectedRows is read, and all UI access then runs on the dispatcher.
            await Task.Run(async()=> { 
                   int waitfor = -1;
                await Task.Delay(100);
                await Dispatcher.InvokeAsync((Action)(() =>
                {
                    // An empty selection falls back to the plain grid content.
                    if (treeListView1.SelectedRows.Count > 0)
                    {
                        // A null first row leaves ActiveControl unchanged, because the else below
                        // belongs to the type check and not to this test.
                        if(treeListView1.SelectedRows[0] != null)
                            if (((ReportObject)this.treeListView1.SelectedRows[0]).Executor is VelrinexBIObject)
                            {
                                VelrinexBIObject biobject = ((ReportObject)this.treeListView1.SelectedRows[0]).Executor;
                                // Pivot reports clear ActiveControl first, so the grid fallback
                                // further down cannot keep an older control in place.
                                if (biobject.IsPivotGrid)
                                {
                                    ActiveControl = null;
                                }

                                // Execute's return value decides the wait: 0 or more shows the
                                // waiting dialog below, and -1 or less shows nothing new.
                                if (biobject.Loaded == false) 
                                    waitfor = biobject.Execute();
                                else
                                {
                                    if (biobject.IsPivotGrid)
                                        ActiveControl = pivotGrid;
                                    if (biobject.IsChart)
                                    {
                                        ActiveControl = chart;
                                    }
                                    else
                                    {
                                        // Non-chart reports keep the active control unless it is
                                        // null; a pivot report set to pivotGrid just above
                                        // therefore stays on pivotGrid.
                                        if (ActiveControl == null)
                                            ActiveControl = GridContent;
                                    }

                                    // Filter fields are filled for every loaded report except
                                    // pivot grids.
                                    if (!biobject.IsPivotGrid)
                                        fillFilterFields(biobject);
                                    
                                    waitingDialog.BIObjectNotComplete = false;
                                    waitingDialog.Message = (string)waitingDialog.FindResource("BILoadingSuccessfully");
                                    chart.Visibility = Visibility.Visible;

                                    // Reset so the waiting-dialog branch is skipped for a report
                                    // that is already loaded.
                                    waitfor = -1;
                                }

                                if (waitfor > -1)
                                {
                                    waitingDialog.Wait(waitfor);
                                    // The handler is added after each Wait, so every click on an
                                    // unloaded report subscribes wait_OnDone once more.
                                    waitingDialog.OnDone += wait_OnDone;
                                    ActiveControl = waitingDialog;
                                }
                            }
                            else ActiveControl = GridContent;
                    }
                    else ActiveControl = GridContent;
                }));
            });
        }

        public Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector Connector { get; set; }
        public bool Default { get; set; }
        /// <summary>
        /// Ignores every event and returns an already completed task.
        /// </summary>
        public Task DoEvent(IEvent @event)
        {
            return Task.CompletedTask;
        }

        public IEvents Events { get; set; }
        /// <summary>
        /// Empty body; the connector passed in is not stored in Connector.
        /// </summary>
        public void Init(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector) { }


        /// <summary>
        /// The target's BIObjects must already be set, or the final Add throws. FieldNames lists
        /// the columns and FilterFields the two user filters. OriginalFilter ties each filter to an
        /// equality comparison, and PresentationFields gives the shown columns with their captions.
        /// </summary>
        private void BuildObjectFields(VelrinexBI biobj)
        {

            VelrinexBIObject bios = new VelrinexBIObject("Benutzerdefinierte Berichte");
            bios.Name = "CustomReports";
            bios.Header = "Benutzerdefinierte Berichte";
            VelrinexBIObject o = bios;

            o.FieldNames.Add("_0id");
            o.FieldNames.Add("internal");
            o.FieldNames.Add("_0name");
            o.FieldNames.Add("Caption");
            o.FieldNames.Add("description");
            o.FieldNames.Add("bianzeigeart_0id");
            o.FieldNames.Add("description_template_0id");

            // The default date is the last day of the previous year: on any day of year Y it is 31
            // December of Y-1.
            o.FilterFields.Add("bianzeigeart_0id", "Datum", eFieldType.Date, eControlType.Date, 0, new DateTime(DateTime.Today.AddYears(-1).Year, 12, 31));
            o.FilterFields.Add("Caption", "Caption", eFieldType.Text, eControlType.Text, 1, string.Empty);

            o.OriginalFilter = new cFilter();
            // Each comparison takes its value from the filter field of the same name, so both
            // filters must be added before these lines.
            o.OriginalFilter.Comparisons.Add(new cFilterComparison("bianzeigeart_0id", eFieldComparison.Equal, o.FilterFields.Item("bianzeigeart_0id")));
            o.OriginalFilter.Comparisons.Add(new cFilterComparison("Caption", eFieldComparison.Equal, o.FilterFields.Item("Caption")));
            // A single dynamic parameter, named like the date filter, starting with a null value.
            o.DynamicQueryParameters = new DynamicQueryParameters()
            {
                new DynamicQueryParameter()
                {
                    Name = "bianzeigeart_0id", Value = null
                }
            };

            o.PresentationFields.Add("_0id", "id", eFieldType.Text, eControlType.Text);
            o.PresentationFields.Add("internal", "Vollzugriff", eFieldType.Text, eControlType.Text);
            o.PresentationFields.Add("_0name", "Name", eFieldType.Text, eControlType.Text);
            o.PresentationFields.Add("Caption", "Caption", eFieldType.Text, eControlType.Text);
            o.PresentationFields.Add("description", "Beschreibung", eFieldType.AutoInc, eControlType.Memo);
            o.PresentationFields.Add("bianzeigeart_0id", "bianzeigeart_0id", eFieldType.AutoInc, eControlType.Memo);
            o.PresentationFields.Add("description_template_0id", "description_template_0id", eFieldType.AutoInc, eControlType.Memo);

            biobj.BIObjects.Add(bios);
        }
        #region *** UI events ***
        /// <summary>
        /// Follows the click handler's logic, but takes the row from the event arguments and adds
        /// no delay.
        /// </summary>
        private async void OnCalculateRow(object d, VelrinexBIObject.CalculateRowEventArgs e)
        {
                    int waitfor = -1;
                    await Dispatcher.InvokeAsync((Action)(() =>
                    {
                        // A null new row returns without touching the display.
                        if (e.NewRow == null)
                        return;

                        // Unlike the click path, a non-report row changes nothing here instead of
                        // falling back to the grid.
                        if (((ReportObject)e.NewRow).Executor is VelrinexBIObject)
                        {
                            VelrinexBIObject biobject = ((ReportObject)e.NewRow).Executor;

                            if (biobject.Loaded == false)
                                waitfor = biobject.Execute();
                            else
                            {

                                if (biobject.IsPivotGrid)
                                    ActiveControl = pivotGrid;
                                if (biobject.IsChart)
                                {
                                    ActiveControl = chart;
                                }
                                else
                                {
                                    if (ActiveControl == null)
                                        ActiveControl = GridContent;
                                }

                                if (!biobject.IsPivotGrid)
                                    fillFilterFields(biobject);

                                waitingDialog.BIObjectNotComplete = false;
                                // This path uses the BILoadingSoFar message and also hides the
                                // dialog, which the click path does not.
                                waitingDialog.Message = (string)waitingDialog.FindResource("BILoadingSoFar");
                                chart.Visibility = Visibility.Visible;
                                waitingDialog.Visibility = Visibility.Hidden;

                                waitfor = -1;
                            }

                            if (waitfor > -1)
                            {
                                waitingDialog.Wait(waitfor);
                                waitingDialog.OnDone += wait_OnDone;
                                ActiveControl = waitingDialog;
                            }
                        }

                    }));
                
        }
        #endregion


        private void Pivotgrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Prints on a single page, without filter or data headers.
            pivotGrid.PrintLayoutMode = PrintLayoutMode.SinglePageLayout;
            pivotGrid.PrintFilterHeaders = false;
            pivotGrid.PrintDataHeaders = false;
            // Makes the pivot grid's bindings resolve against this control's properties, such as
            // ActiveBIObject and BIObjects.
            pivotGrid.DataContext = this;
        }

        /// <summary>
        /// The list the view shows; the desktop reads it as its active grid (ActiveGrid).
        /// </summary>
        internal VelrinexGrid grid => dataGrid;

        /// <summary>
        /// The data the report's grid holds (its connector table), for the print manager to export
        /// the report from; null before the grid is built.
        /// </summary>
        public ServerConnectorDataTable GetDataTable()
        {
            return dataGrid?.ConnectorDataTable;
        }
    }
}
