using System;
using System.Threading.Tasks;

using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.PivotGrid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDashboard.xaml
    /// </summary>
    public partial class VelrinexDashboardOld : UserControl, IDisposable
    {
        /// <summary>
        /// Set to false for the duration of constructor setup and back to true in the finally
        /// block, so it is true again after construction even if setup throws.
        /// </summary>
        private readonly bool isInitializing = true;

        private bool isLayoutSuspended = false;
        /// <summary>
        /// Starts true; both pivot handlers return early whenever this is false.
        /// </summary>
        private bool isPivotSuspended = true;

        internal WrapPanel wpDashboardType;
        internal ToggleButton tbProducts;
        internal ToggleButton tbProductGroups;
        internal ToggleButton tbCustomers;
        internal ToggleButton tbCustomerGroups;
        internal ToggleButton tbPurchaseProducts;
        internal ToggleButton tbPurchaseProductGroups;
        internal ToggleButton tbSuppliers;
        internal ToggleButton tbSupplierGroups;
        internal TextBlock tbDate;
        internal ToggleButton tbLastMonth;
        internal ToggleButton tbLastQuarter;
        internal ToggleButton tbDay;
        internal ToggleButton tbWeek;
        internal ToggleButton tbMonth;
        internal ToggleButton tbQuarter;
        internal ToggleButton tbYear;
        internal ToggleButton tbLastYear;
        internal ToggleButton tbLast2Years;
        internal ToggleButton tbLast3Years;
        internal ToggleButton tbLast4Years;
        internal CheckBox CheckBoxAliquot;
        internal Button ButtonSaveDesign;
        internal Button ButtonLoadDesign;
        internal Button ButtonPreview;
        internal Button ButtonPrint;
        internal PivotGridControl pivotGridControl1;
        internal ChartControl chart;

        #region Properties

        private VelrinexDesktop currentDesktop;
        private VelrinexDesktop Desktop { get => currentDesktop; set => currentDesktop = value; }
        private VelrinexDetailViewEx detailView;

        private IServerConnector serverConnector;
        private IServerConnector Connector { get => serverConnector; set => serverConnector = value; }

        private string dashboardKey;
        private string DashboardKey { get => dashboardKey; set => dashboardKey = value; }

        private string activeSettingName;
        public string ActiveSettingName { get => activeSettingName; set => activeSettingName = value; }

        private string dashboardTitle;
        private string DashboardTitle { get => dashboardTitle; set => dashboardTitle = value; }

        private int ActiveDomainNumber
        {
            get
            {
                // Read from the connector settings on every access, so it reflects the current
                // setting, and it throws once Dispose has cleared Connector.
                return Convert.ToInt32(Connector.GetGlobalSetting("<unreadable string 4>").ResultOnUi());
            }
        }

        public VelrinexDashboardOld(VelrinexDesktop desktop, IServerConnector connector, VelrinexDetailViewEx detailView)
        {
            // A null desktop or connector returns before InitializeComponent, leaving every named
            // element and detailView null.
            if (desktop == null)
                return;

            if (connector == null)
                return;

            try
            {
                isInitializing = false;
                InitializeComponent();

                this.detailView = detailView;

                // The task is not awaited, so the category and period selection below run before
                // CreateDashboard has finished.
                CreateDashboard(desktop, connector).ConfigureAwait(false);

                // detailView is dereferenced here, so it must not be null even when desktop and
                // connector are given.
                var settingGroupType = detailView.TabControlSettingGroupType.Name;
                // An unmatched setting group type leaves every category unchecked, while the
                // selector is still hidden below.
                if (settingGroupType == "<unreadable string 1>")
                    tbCustomers.IsChecked = true;
                else if (settingGroupType == "<unreadable string 2>")
                    tbProducts.IsChecked = true;
                else if (settingGroupType == "<unreadable string 3>")
                    tbSuppliers.IsChecked = true;

                // The category comes only from the setting group, so the user cannot switch it.
                wpDashboardType.Visibility = Visibility.Collapsed;
                tbLast4Years.IsChecked = true;
            }
            finally
            {
                isInitializing = true;
            }

        }


        /// <summary>
        /// Only the references are dropped; the pivot event handlers stay attached.
        /// </summary>
        public void Dispose()
        {
            Desktop = null;
            Connector = null;
            detailView = null;
        }

        private void OnPivotGroupChanged(object sender, PivotGroupEventArgs e)
        {
            if (!isPivotSuspended)
                return;

            // Refresh runs only while the pivot reports IsLoading; changes at other times are
            // ignored.
            if (this.pivotGridControl1.IsLoading)
                Refresh();
        }

        private void OnPivotFieldChanged(object sender, PivotFieldEventArgs e)
        {
            if (!isPivotSuspended)
                return;

            if (this.pivotGridControl1.IsLoading)
                Refresh();
        }

        #endregion

        /// <summary>
        /// The dashboard's title (the name of its layout item in a detail view).
        /// </summary>
        public string Title { get => DashboardTitle; set => DashboardTitle = value; }

        /// <summary>
        /// Shows the dashboard's data again (a detail view calls this when it shows a record): the
        /// pivot grid reads its data source again.
        /// </summary>
        internal Task RefreshDataAsync()
        {
            this.pivotGridControl1.RefreshData();
            return Task.CompletedTask;
        }
    }
}
