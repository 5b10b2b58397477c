/*
 * Code-behind for the dashboard tile; it loads its XAML and exposes the DataContext as a typed
 * view model.
 */
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.Tiles
{
    /// <summary>
    /// Interaktionslogik für DashboardControl.xaml
    /// </summary>
    public partial class DashboardControl : UserControl
    {
        /// <summary>
        /// Gives null until a DashboardViewModel is assigned as the DataContext.
        /// </summary>
        public DashboardViewModel ViewModel => DataContext as DashboardViewModel;

        public DashboardControl()
        {
            InitializeComponent();
        }
    }
}
