/*
 * Code-behind for a KPI tile; its ViewModel property is a typed view onto the DataContext.
 */
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.Tiles
{
    /// <summary>
    /// Interaktionslogik für KpiControl.xaml
    /// </summary>
    public partial class KpiControl : UserControl
    {
        /// <summary>
        /// Setting this replaces the DataContext, so bindings in the XAML follow the new view
        /// model. Reading gives null for any other type.
        /// </summary>
        public KpiViewModel ViewModel
        {
            get => DataContext as KpiViewModel;
            set => DataContext = value;
        }

        public KpiControl()
        {
            InitializeComponent();
        }
    }
}
