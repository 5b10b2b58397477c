/*
 * WPF user control whose constructor only builds the layout declared in its XAML, adding no
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar.AdditionalSettings
{
    /// <summary>
    /// Interaction logic for AdditionalSettings.xaml
    /// </summary>
    public partial class AdditionalSettings : UserControl
    {
        public AdditionalSettings()
        {
            // Without this call the elements declared in the XAML are never created.
            this.InitializeComponent();
        }
    }
}
