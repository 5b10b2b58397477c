/*
 * Prepares the dashboard once a desktop and server connector are supplied. It builds the UI,
 * clears the texts, stores both references and waits for the active user. It then labels the four
 * year options and checks whether the active mandant has a record in the "Remote" table. Only
 * after that does it hook the pivot grid change events, so callers should await it before relying
 * on isLayoutSuspended or the pivot handlers.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Windows.DataLayer;
using DevExpress.XtraScheduler;
using Velrinex.Client.Windows.Basics;


namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDashboardOld : UserControl
{
    public async Task InitConnector(VelrinexDesktop desktop, IServerConnector connector)
    {
        InitializeComponent();
        CheckBoxAliquot.Checked += OnControlLoaded;
        CheckBoxAliquot.Unchecked += OnButtonClick;
        HeaderText = string.Empty;
        FooterText = string.Empty;
        StatusText = string.Empty;
        LongRunningThreshold = 2500d;
        this.desktop = desktop;
        this.connector = connector;

        // This runs before the filter below reads connector.ActiveMandant.
        await connector.GetActiveUserAsync(inBackground: true);
        KeyDown += OnKeyDown;
        DateTime today = (DateTime.Today);
        // Each label gets the current year minus one, two, three or four, reusing nYear.
        int nYear = today.Year - 1;
        tbLastYear.Content = "Seit " + nYear + " Jahren";
        nYear = today.Year - 2;
        tbLast2Years.Content = "Seit " + nYear + " Jahren";
        nYear = today.Year - 3;
        tbLast3Years.Content = "Seit " + nYear + " Jahren";
        nYear = today.Year - 4;
        tbLast4Years.Content = "Seit " + nYear + " Jahren";

        cFilter filter = new cFilter();
        filter.Comparisons.Add(new cFilterComparison(ColumnMandant, eFieldComparison.Equal, this.connector.ActiveMandant.intID));

        ServerConnectorDataTable dataTable = new ServerConnectorDataTable(this.connector, "Remote");
        // Only existence matters, so one record is enough, and any row sets isLayoutSuspended.
        dataTable.MaxRecords = 1;
        await dataTable.FillAsync(filter, null);
        if (dataTable.RowCount > 0)
            isLayoutSuspended = true;

        // These handlers are attached only after the awaited query, so pivot changes reach them
        // once isLayoutSuspended is settled.
        pivotGridControl1.FieldAreaChanged += OnPivotFieldChanged;
        pivotGridControl1.FieldAreaIndexChanged += OnPivotFieldChanged;
        pivotGridControl1.FieldVisibleChanged += OnPivotFieldChanged;
        pivotGridControl1.FieldFilterChanged += OnPivotFieldChanged;
        pivotGridControl1.FieldExpandedInFieldsGroupChanged += OnPivotFieldChanged;
        pivotGridControl1.GroupFilterChanged += OnPivotGroupChanged;
    }
}
