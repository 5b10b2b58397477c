using System.Windows;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    public partial class NewDashboardSettingsBar
    {
        public NewDashboardSettingsBar()
        {
            InitializeComponent();

            // Focus is set once the control is loaded, because calling Focus before the control is
            // in the visual tree has no effect.
            Loaded += OnLoaded;
        }

        public NewDashboardSettingsBarViewModel ViewModel
        {
            // Returns null when the DataContext is not a NewDashboardSettingsBarViewModel; there
            // is no setter, so the view model comes from the inherited or assigned DataContext.
            get { return DataContext as NewDashboardSettingsBarViewModel; }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            //Force Focus on text field, weird xaml "FocusManager.FocusedElement="{Binding ElementName=TextBoxFieldName}" does not work for us somehow
            TextBoxDashboardName.Focus();
        }
    }
}
