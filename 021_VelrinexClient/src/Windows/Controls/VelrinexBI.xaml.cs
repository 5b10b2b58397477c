/*
 * Switches the BI control between a plain data grid and a pivot grid with its chart and second
 * print buttons, and prepares the pivot for printing. It also writes the values of the on-screen
 * filter controls back into their filter configuration objects, and hands out the grid's data with
 * the grid's sort order applied. GetDataTable reads the grid's own source only to check that a
 * table is loaded. It then takes the grid's DataSourceCopy and replaces its Data with a sorted
 * table built by ApplySortOrder.
 */
using DevExpress.Xpf.PivotGrid.Printing;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using System.Data;
using System.Windows;
using System.Windows.Controls;

using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Client.Windows.DataLayer;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBI : UserControl, IPluginObject
    {
        #region printing
        /// <summary>
        /// Fits the pivot onto one page without filter or data header areas; BestFit runs last and
        /// sizes the pivot columns to their content.
        /// </summary>
        private void PreparePivotPrint(object sender, RoutedEventArgs e)
        {
            pivotGrid.PrintLayoutMode = PrintLayoutMode.SinglePageLayout;
            pivotGrid.PrintFilterHeaders = false;
            pivotGrid.PrintDataHeaders = false;
            pivotGrid.BestFit();
        }

        /// <summary>
        /// Returns to the plain grid view: the data grid is shown, the pivot hidden, and the second
        /// print and preview buttons are collapsed whenever either grid exists. The chart is left
        /// as it is.
        /// </summary>
        private void ResetPrintButtons(object sender, RoutedEventArgs e)
        {
            if (dataGrid != null)
            {
                dataGrid.Visibility = Visibility.Visible;
                ButtonPrint2.Visibility = Visibility.Collapsed;
                ButtonPreview2.Visibility = Visibility.Collapsed;
            }
            if (pivotGrid != null)
            {
                pivotGrid.Visibility = Visibility.Collapsed;
                ButtonPrint2.Visibility = Visibility.Collapsed;
                ButtonPreview2.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The pivot block runs second, so when both grids exist its Visible settings for the
        /// second print and preview buttons override the Collapsed ones set just before. If only
        /// the data grid exists, the buttons end up collapsed.
        /// </summary>
        private void UpdateButtonVisibility(object sender, RoutedEventArgs e)
        {
            if (dataGrid != null)
            {
                dataGrid.Visibility = Visibility.Collapsed;
                ButtonPrint2.Visibility = Visibility.Collapsed;
                ButtonPreview2.Visibility = Visibility.Collapsed;
            }
            if (pivotGrid != null)
            {
                pivotGrid.Visibility = Visibility.Visible;
                ButtonPrint2.Visibility = Visibility.Visible;
                ButtonPreview2.Visibility = Visibility.Visible;
                // The chart takes its data from the pivot grid, not from the data grid's table.
                chart.DataSource = pivotGrid.ChartDataSource;
                chart.Visibility = Visibility.Visible;
            }
        }

        private async void ButtonPrint_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Print preview
        /// </summary>
        private async void ButtonPreview_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void ButtonPDF_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion printing

        private void BuildFilterFields()
        {
            // The filter panel is hidden before its values are read. Only WrapPanel children are
            // searched, one level deep, so filter controls placed directly in the panel are not
            // written back.
            StackPanelFilterFields.Visibility = Visibility.Collapsed;
            foreach (var item in StackPanelFilterFields.Children)
            {
                //schreibe das Filterfeld in die Konfiguration
                if (item is WrapPanel)
                    foreach (var filterControl in (item as WrapPanel).Children)
                    {
                        if (filterControl is VelrinexControlField)
                        {
                            var columnControlField = filterControl as VelrinexControlField;
                            // Each field control carries its configuration object in Tag; controls
                            // whose Tag is not a CFilterField are skipped.
                            VelrinexBIObject.CFilterField filterfield = columnControlField.Tag as VelrinexBIObject.CFilterField;
                            if (filterfield != null)
                                filterfield.Value = columnControlField.Value;
                        }
                        else if (filterControl is RecordFieldsGrid)
                        {
                            var datalistfield = filterControl as RecordFieldsGrid;
                            // An Operator of 0 clears the criterion to null; any other operator
                            // stores the grid's selected value.
                            datalistfield.Criterium.Value = datalistfield.Operator == 0 ? null : datalistfield.SelectedValue;
                        }
                    }
            }
        }

        private async void ButtonDoQuery_Click(object sender, RoutedEventArgs e)
        {
        }

        private IDataTable ApplySortOrder(IDataTable dt)
        {
            // Returns dt unchanged when the grid has no order-by object or its item count is zero
            // or less.
            cOrderBy cOrderByClass = dataGrid.CriteriaOrderBy;
            if (cOrderByClass == null)
                return dt;
            if (GetOrderByCount(cOrderByClass.Items) <= 0)
                return dt;

            // Builds a DataView sort expression, for example "A, B" for two ascending columns A
            // then B; a descending column gets a fixed suffix appended after its name.
            string orderBy = string.Empty;
            foreach (cOrderByField cOrderByColumn in cOrderByClass.Fields)
            {
                if (orderBy != string.Empty)
                    orderBy = orderBy + ", ";
                orderBy = orderBy + cOrderByColumn.Column;
                if (!cOrderByColumn.Ascending)
                    orderBy = orderBy + "<unreadable>";
            }

            // A new view is built over dt.Table. Setting Sort on the view
            // leaves the underlying rows in their stored order.
            DataView view = new DataView((DataTable)dt.Table);
            view.Sort = orderBy;

            // ToTable copies the rows, in the view's sorted order, into a new DataTable that is
            // wrapped in a new DataTableDesktop, so the table passed in is not reordered.
            DataTableDesktop result = new DataTableDesktop();
            result.Table = view.ToTable();
            return result;
        }

        public ServerConnectorDataTable GetDataTable()
        {
            ServerConnectorDataTable SingleData = null;

            IDataTable dtGrid = null;
            // Returns null when there is no data grid, the grid has no own source, or that source
            // holds no table.
            if (dataGrid != null)
            {
                    ServerConnectorDataTable source = dataGrid.DataSourceOwn;
                    if (source != null)
                        dtGrid = source.Table;
            }

            if (dtGrid == null)
                return null;

            // The sorted result comes from DataSourceCopy, not from the source checked above; its
            // Data is replaced with the table returned by ApplySortOrder.
            SingleData = dataGrid.DataSourceCopy;
            SingleData.Data = ApplySortOrder(SingleData.Data);
            return SingleData;
        }
    }
}
