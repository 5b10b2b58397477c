/*
 * Declares a WPF DataTemplateSelector subclass that overrides nothing, so template choice follows
 * the base class behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.Version_2.Dashboard.SettingsBar.ReportSettings
{
    public class EditorTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public EditorTemplateSelector()
        {
        }
    }
}
