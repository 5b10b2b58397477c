/*
 * Code-behind for a bar chart tile that loads its XAML and exposes the bound data as a typed view
 * model.
 */
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.Tiles
{
    /// <summary>
    /// Interaktionslogik für BarChartControl.xaml
    /// </summary>
    public partial class BarChartControl : UserControl
    {
        /// <summary>
        /// Gives null, not an exception, while the DataContext is unset or holds any other type.
        /// </summary>
        public BarChartViewModel ViewModel => DataContext as BarChartViewModel;

        public BarChartControl()
        {
            InitializeComponent();
        }

    }
}
