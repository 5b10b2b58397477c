/*
 * Handles key presses on this control, asking the dashboard to close it when Escape is pressed.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBI : UserControl
    {
        private async void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Other keys do nothing here, and e.Handled is never set.
            if (e.Key == Key.Escape)
            {
                await dashboard.CloseControl(this, false, true);
            }
        }
    }
}
