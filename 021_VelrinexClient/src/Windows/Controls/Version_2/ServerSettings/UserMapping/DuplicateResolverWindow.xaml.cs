using System.Windows;
using Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping
{
    /// <summary>
    /// Interaction logic for DuplicateResolverWindow.xaml
    /// </summary>
    public partial class DuplicateResolverWindow : Window
    {
        #region Private Fields

        /// <summary>
        ///     The view model window
        /// </summary>
        private readonly DuplicateResolverWindowViewModel ViewModelWindow;

        #endregion Private Fields


        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateResolverWindow"/> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <seealso cref="System.Windows.Window" />
        /// <seealso cref="System.Windows.Markup.IComponentConnector" />
        public DuplicateResolverWindow(DuplicateResolverWindowViewModel viewModel)
        {
            InitializeComponent();
            // The field and DataContext hold the same view model, so XAML bindings and code see
            // one instance.
            DataContext = ViewModelWindow = viewModel;

            // The view model closes the dialog only through this delegate, so the window never
            // needs a reference back from it. Assigning it here ties the close to this instance.
            viewModel.CloseWindow += CloseWithSuccess;
        }

        #endregion Public Constructors


        #region Private Methods

        /// <summary>
        ///     Closes the window with a positive dialog result.
        /// </summary>
        private void CloseWithSuccess()
        {
            // Setting DialogResult is only valid while the window was opened with ShowDialog, and
            // setting it already closes the window. The caller then receives true from ShowDialog.
            DialogResult = true;
            Close();
        }

        #endregion Private Methods
    }
}
