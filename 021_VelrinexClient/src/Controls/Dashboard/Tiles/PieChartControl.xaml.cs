/*
 * Colours the pie chart's slices in grey shades, one shade per data row, from a DevExpress
 * custom-draw event. The three fields carry state between calls: on the first point of a pass the
 * row count and shade step are read, and after the last row the counter goes back to zero.
 */
using System.Data;
using System.Windows.Controls;

using DevExpress.Xpf.Charts;

namespace Velrinex.Client.Controls.Dashboard.Tiles
{
    /// <summary>
    ///     Interaction logic for PieChartControl.xaml
    /// </summary>
    public partial class PieChartControl : UserControl
    {
        #region Variables

        /// <summary>
        /// Row count of the view model's DataTable, read at the start of each pass.
        /// </summary>
        private int ChartCount = 0;
        private int RowIndex = 0;
        /// <summary>
        /// Grey increment between slices, so shades run from 69 up to at most 220.
        /// </summary>
        private byte ColorStep = 0;

        #endregion

        public PieChartControl()
        {
            InitializeComponent();
        }

        public Velrinex.Client.Controls.Dashboard.ViewModels.Tiles.PieChartViewModel ViewModel
        {
            get { return DataContext as Velrinex.Client.Controls.Dashboard.ViewModels.Tiles.PieChartViewModel; }
        }


        /// <summary>
        /// Called once per drawn point; RowIndex tells which slice is being drawn within the
        /// current pass.
        /// </summary>
        private void OnCustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            #region On first point, read Data

            if (this.RowIndex == 0)
            {
                // Prepare Data
                DataTable dt = this.ViewModel.DataSource as DataTable;

                if (dt != null)
                {
                    this.ChartCount = dt.Rows.Count;
                }

                if (this.ChartCount > 0)
                {
                    // With 3 rows the step is 151/3 = 50, giving slices of grey 69, 119 and 169;
                    // with more than 151 rows the step becomes 0 and every slice is grey 69.
                    this.ColorStep = (byte)(151 / this.ChartCount);
                }
            }

            #endregion

            // Set Color
            byte r = (byte)(69 + this.ColorStep * this.RowIndex);

            // Draw
            e.DrawOptions.Color = System.Windows.Media.Color.FromArgb(255, r, r, r);

            this.RowIndex++;

            // Wrapping back to zero makes the next redraw read the row count again.
            if (this.RowIndex == this.ChartCount)
            {
                this.RowIndex = 0;
            }
        }
    }
}
