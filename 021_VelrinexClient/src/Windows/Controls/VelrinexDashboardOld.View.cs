using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDashboardOld
    {
        /// <summary>
        /// Builds the view in code: the category buttons, the period buttons with the date, the
        /// aliquot box and the design and print buttons, then the pivot grid and the chart, which
        /// split the remaining height equally. A change of the pivot's fields refreshes it.
        /// </summary>
        private void InitializeComponent()
        {
            wpDashboardType = new WrapPanel();
            tbProducts = AddToggle(wpDashboardType);
            tbProductGroups = AddToggle(wpDashboardType);
            tbCustomers = AddToggle(wpDashboardType);
            tbCustomerGroups = AddToggle(wpDashboardType);
            tbPurchaseProducts = AddToggle(wpDashboardType);
            tbPurchaseProductGroups = AddToggle(wpDashboardType);
            tbSuppliers = AddToggle(wpDashboardType);
            tbSupplierGroups = AddToggle(wpDashboardType);

            var periodPanel = new WrapPanel();
            tbDate = new TextBlock();
            periodPanel.Children.Add(tbDate);
            tbLastMonth = AddToggle(periodPanel);
            tbLastQuarter = AddToggle(periodPanel);
            tbDay = AddToggle(periodPanel);
            tbWeek = AddToggle(periodPanel);
            tbMonth = AddToggle(periodPanel);
            tbQuarter = AddToggle(periodPanel);
            tbYear = AddToggle(periodPanel);
            tbLastYear = AddToggle(periodPanel);
            tbLast2Years = AddToggle(periodPanel);
            tbLast3Years = AddToggle(periodPanel);
            tbLast4Years = AddToggle(periodPanel);
            CheckBoxAliquot = new CheckBox();
            periodPanel.Children.Add(CheckBoxAliquot);
            ButtonSaveDesign = new Button();
            periodPanel.Children.Add(ButtonSaveDesign);
            ButtonLoadDesign = new Button();
            periodPanel.Children.Add(ButtonLoadDesign);
            ButtonPreview = new Button();
            periodPanel.Children.Add(ButtonPreview);
            ButtonPrint = new Button();
            periodPanel.Children.Add(ButtonPrint);

            pivotGridControl1 = new PivotGridControl();
            pivotGridControl1.FieldAreaChanged += OnPivotFieldChanged;
            chart = new ChartControl();

            var layoutRoot = new Grid();
            layoutRoot.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layoutRoot.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layoutRoot.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            layoutRoot.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Grid.SetRow(wpDashboardType, 0);
            Grid.SetRow(periodPanel, 1);
            Grid.SetRow(pivotGridControl1, 2);
            Grid.SetRow(chart, 3);
            layoutRoot.Children.Add(wpDashboardType);
            layoutRoot.Children.Add(periodPanel);
            layoutRoot.Children.Add(pivotGridControl1);
            layoutRoot.Children.Add(chart);

            Content = layoutRoot;
        }

        private static ToggleButton AddToggle(Panel panel)
        {
            var button = new ToggleButton();
            panel.Children.Add(button);
            return button;
        }

        /// <summary>
        /// Takes the desktop and connector the dashboard shows its data for, then loads the data.
        /// </summary>
        private Task CreateDashboard(VelrinexDesktop desktop, IServerConnector connector)
        {
            Desktop = desktop;
            Connector = connector;
            Refresh();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Loads the pivot grid's data again; the chart shows the pivot grid.
        /// </summary>
        private void Refresh()
        {
            pivotGridControl1.RefreshData();
        }
    }
}
