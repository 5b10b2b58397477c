/*
 * Hosts the report settings editor, exposing its DataContext as a typed view model and putting
 * keyboard focus on the name box once the control is shown.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar.ReportSettings
{
    /// <summary>
    /// Interaktionslogik für ReportSettingsControl.xaml
    /// </summary>
    public partial class ReportSettingsControl : UserControl
    {
        public ReportSettingsControl()
        {
            // Loaded fires only after InitializeComponent has run, so TextBoxName exists when the
            // handler focuses it.
            Loaded += OnLoaded;
            InitializeComponent();
        }

        public Common.Dashboard.Editor.ViewModels.SettingBars.ReportSettingsViewModel ViewModel
        {
            // Yields null whenever DataContext is unset or holds another type, so callers must
            // check the result.
            get => DataContext as Common.Dashboard.Editor.ViewModels.SettingBars.ReportSettingsViewModel;
            set => DataContext = value;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            TextBoxName.Focus();
        }
    }
}
