/*
 * Shades each funnel point in grey, from darker to lighter in draw order. The step size and the
 * running point index are kept in fields and shared between calls of the draw handler.
 */
using DevExpress.Xpf.Charts;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velrinex.Client.Controls.Dashboard.Tiles
{
    /// <summary>
    /// Interaktionslogik für FunnelChartControl.xaml
    /// </summary>
    public partial class FunnelChartControl : UserControl
    {
        public FunnelChartViewModel ViewModel => DataContext as FunnelChartViewModel;

        public FunnelChartControl()
        {
            InitializeComponent();
        }

        private void ChartControl_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            // A percent of 0 means the step has not been computed yet. It stays 0 while the
            // DataContext is not a DataTable, so every point is then drawn with the base grey of
            // 30.
            if (percent == 0)
            {
                DataTable dt = DataContext as DataTable;

                if (dt != null)
                {
                    // Spreads about 120 brightness steps over the rows. With 4 rows the step is
                    // 30, so the points get 30, 60, 90 and 120.
                    percent = (byte)(120 / dt.Rows.Count);
                }

                index = 0;
            }
            else
            {
                DataTable rows = DataContext as DataTable;

                // Wraps to the first shade after the last row, so a redraw starts again from the
                // darkest grey.
                if (rows != null && index >= rows.Rows.Count)
                {
                    index = 0;
                }
            }

            // Equal red, green and blue values give a neutral grey.
            byte colorRed = (byte)(30 + percent * index);
            e.SeriesPointDrawOptions.Color = Color.FromArgb(255, colorRed, colorRed, colorRed);

            index++;
        }

        private int index;
        private byte percent;
    }
}
