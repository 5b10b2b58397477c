/*
 * Builds the dashboard in code: two button panels, a pivot grid and a chart, stacked in a grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.PivotGrid;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDashboardOld
    {
        /// <summary>
        /// The two panel rows size to their content, and the pivot grid and chart split the
        /// remaining height equally.
        /// </summary>
        private void InitializeComponent()
        {
            wpDashboardType = new WrapPanel();

            tbProducts = new ToggleButton();
            tbProducts.Click += OnLayoutChangedAsync;
            wpDashboardType.Children.Add(tbProducts);

            tbProductGroups = new ToggleButton();
            tbProductGroups.Click += OnDetailsClickAsync;
            wpDashboardType.Children.Add(tbProductGroups);

            tbCustomers = new ToggleButton();
            tbCustomers.Click += OnLoadedAsync;
            wpDashboardType.Children.Add(tbCustomers);

            tbCustomerGroups = new ToggleButton();
            tbCustomerGroups.Click += OnUnloadedAsync;
            wpDashboardType.Children.Add(tbCustomerGroups);

            tbPurchaseProducts = new ToggleButton();
            tbPurchaseProducts.Click += OnCustomersChangedAsync;
            wpDashboardType.Children.Add(tbPurchaseProducts);

            tbPurchaseProductGroups = new ToggleButton();
            tbPurchaseProductGroups.Click += OnProductsChangedAsync;
            wpDashboardType.Children.Add(tbPurchaseProductGroups);

            tbSuppliers = new ToggleButton();
            tbSuppliers.Click += OnGroupsChangedAsync;
            wpDashboardType.Children.Add(tbSuppliers);

            tbSupplierGroups = new ToggleButton();
            tbSupplierGroups.Click += OnPageChangedAsync;
            wpDashboardType.Children.Add(tbSupplierGroups);

            var periodPanel = new WrapPanel();

            tbDate = new TextBlock();
            periodPanel.Children.Add(tbDate);

            tbLastMonth = new ToggleButton();
            tbLastMonth.Click += OnLastMonthClick;
            periodPanel.Children.Add(tbLastMonth);

            tbLastQuarter = new ToggleButton();
            tbLastQuarter.Click += OnSearchClickAsync;
            periodPanel.Children.Add(tbLastQuarter);

            tbDay = new ToggleButton();
            tbDay.Click += OnDayClick;
            periodPanel.Children.Add(tbDay);

            tbWeek = new ToggleButton();
            tbWeek.Click += OnWeekClick;
            periodPanel.Children.Add(tbWeek);

            tbMonth = new ToggleButton();
            tbMonth.Click += OnPrintClickAsync;
            periodPanel.Children.Add(tbMonth);

            tbQuarter = new ToggleButton();
            tbQuarter.Click += OnCloseClickAsync;
            periodPanel.Children.Add(tbQuarter);

            tbYear = new ToggleButton();
            tbYear.Click += OnSaveClickAsync;
            periodPanel.Children.Add(tbYear);

            tbLastYear = new ToggleButton();
            tbLastYear.Click += OnFilterChangedAsync;
            periodPanel.Children.Add(tbLastYear);

            tbLast2Years = new ToggleButton();
            tbLast2Years.Click += OnDashboardLoadedAsync;
            periodPanel.Children.Add(tbLast2Years);

            tbLast3Years = new ToggleButton();
            tbLast3Years.Click += OnLast3YearsClick;
            periodPanel.Children.Add(tbLast3Years);

            tbLast4Years = new ToggleButton();
            tbLast4Years.Click += OnSaveRequestedAsync;
            periodPanel.Children.Add(tbLast4Years);

            CheckBoxAliquot = new CheckBox();
            periodPanel.Children.Add(CheckBoxAliquot);

            ButtonSaveDesign = new Button();
            ButtonSaveDesign.Click += HandleLoadedAsync;
            periodPanel.Children.Add(ButtonSaveDesign);

            ButtonLoadDesign = new Button();
            ButtonLoadDesign.Click += HandleUnloadedAsync;
            periodPanel.Children.Add(ButtonLoadDesign);

            ButtonPreview = new Button();
            ButtonPreview.Click += ButtonPreview_Click;
            periodPanel.Children.Add(ButtonPreview);

            ButtonPrint = new Button();
            ButtonPrint.Click += ButtonPrint_Click;
            periodPanel.Children.Add(ButtonPrint);

            pivotGridControl1 = new PivotGridControl();
            pivotGridControl1.Loaded += ApplyLayoutOption;
            pivotGridControl1.CustomCellAppearance += ColorCellByValue;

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
    }
}
