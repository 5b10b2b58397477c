using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl
    {
        /// <summary>
        /// The menu's active item is no longer shown as selected (before the selection moves on).
        /// </summary>
        private Task DesktopHideActiveItem()
        {
            if (this.DesktopMenu?.SelectedItem != null)
            {
                this.DesktopMenu.SelectedItem.IsSelected = false;
            }

            return Task.CompletedTask;
        }
    }
}
