/*
 * Code-behind for a contact person tile; it loads its XAML and reads its view model from the
 * DataContext.
 */
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.Tiles
{
    /// <summary>
    /// Interaktionslogik für ContactPersonControl.xaml
    /// </summary>
    public partial class ContactPersonControl : UserControl
    {
        /// <summary>
        /// The as-cast gives null when the DataContext is not a ContactPersonViewModel, so callers
        /// must check for null.
        /// </summary>
        public ContactPersonViewModel ViewModel => DataContext as ContactPersonViewModel;

        public ContactPersonControl()
        {
            InitializeComponent();
        }
    }
}
