/*
 * Code-behind for a WPF user control whose content comes entirely from its paired XAML markup.
 */
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.Version_2.VelrinexGridSettings.Helpers
{
    /// <summary>
    /// Interaction logic for ValueBasedView.xaml
    /// </summary>
    public partial class ValueBasedView : UserControl
    {
        public ValueBasedView()
        {
            // Builds the elements declared in the XAML; without this call the control shows
            // nothing.
            InitializeComponent();
        }
    }
}
