
namespace Velrinex.Client.Controls.Dashboard.SettingsBar.WebPortalSettings
{
    /// <summary>
    /// Interaction logic for WebPortalSettings.xaml
    /// </summary>
    public partial class WebPortalSettings
    {
        /// <summary>
        /// Only loads the XAML content.
        /// </summary>
        public WebPortalSettings()
        {
            this.InitializeComponent();
        }
    }
}
