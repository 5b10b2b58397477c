/*
 * Code-behind for an object info dashboard tile; it only loads its XAML and exposes its
 * DataContext as a typed view model.
 */
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.Tiles
{
    /// <summary>
    ///     Interaction logic for ObjectInfoControl.xaml
    /// </summary>
    public partial class ObjectInfoControl : UserControl
    {
        public ObjectInfoControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when the DataContext is missing or is not this view model type.
        /// </summary>
        public Velrinex.Client.Controls.Dashboard.ViewModels.Tiles.ObjectInfoViewModel ViewModel
        {
            get { return DataContext as Velrinex.Client.Controls.Dashboard.ViewModels.Tiles.ObjectInfoViewModel; }
        }
    }
}
