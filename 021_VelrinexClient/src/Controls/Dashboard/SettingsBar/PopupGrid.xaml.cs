using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    public class PopupGrid : Popup
    {
        private UIElement closeOnPopupClick;

        public PopupGrid()
        {
        }

        /// <summary>
        /// The popup shows the given control (the field tree of a field selection box) below the
        /// element it belongs to.
        /// </summary>
        public PopupGrid(UIElement filterGrid)
        {
            this.AllowsTransparency = true;
            this.Placement = PlacementMode.Bottom;
            this.Child = filterGrid;
        }

        /// <summary>
        /// The control the popup shows.
        /// </summary>
        public UIElement FilterGrid => this.Child;

        public bool IsPopupOpen
        {
            get => this.IsOpen;
            set => this.IsOpen = value;
        }

        /// <summary>
        /// The element the popup belongs to (the text box of a selection box): the popup opens below
        /// it, and a click on it closes the open popup.
        /// </summary>
        public UIElement CloseOnPopupClick
        {
            get => this.closeOnPopupClick;
            set
            {
                if (this.closeOnPopupClick != null)
                    this.closeOnPopupClick.PreviewMouseDown -= this.OnCloseOnPopupClickMouseDown;
                this.closeOnPopupClick = value;
                this.PlacementTarget = value;
                if (value != null)
                    value.PreviewMouseDown += this.OnCloseOnPopupClickMouseDown;
            }
        }

        private void OnCloseOnPopupClickMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.IsOpen = false;
        }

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
