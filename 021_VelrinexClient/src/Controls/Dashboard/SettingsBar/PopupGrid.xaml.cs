using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    public class PopupGrid : Popup
    {
       
        /// <summary>
        /// Sets the anchor before opening so the popup shows beside the given text box.
        /// </summary>
        public void Show(TextBox placementTarget)
        {
            this.PlacementTarget = placementTarget;
            this.IsOpen = true;
            // Throws if the popup has no child.
            this.Child.Focus();
        }

    }
}
