/*
 * Manages the selection box's drop-down grid. SetupPopup builds a VelrinexGrid wrapped in a
 * PopupGrid and hooks its click and focus handlers. TearDownPopup unhooks and disposes them, and
 * ShowPopup and ClosePopup open and close the popup. ShowPopup and ClosePopup do nothing until
 * SetupPopup has created popupGrid. Showing the popup takes subtree mouse capture and sets
 * IsPopupShown, while key and focus handlers drive IsDropDownOpen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;

namespace Velrinex.Client.Windows.Controls {
    public partial class VelrinexSelectionbox : UserControl {

        private void ShowInitialPopup() {
            // A read-only box opens RegularPopup instead of the filterable drop-down.
            if (IsReadOnly) {
                RegularPopup.IsOpen = true;
                return;
            }
            IsDropDownOpen = true;
        }

        /// <summary>
        /// Builds the grid and popup only once; while popupGrid exists, later calls just reapply
        /// ListFilter to the grid's table, and do nothing if that table is null.
        /// </summary>
        private void SetupPopup() {
            if (popupGrid != null) {
                if (ContentGrid.ConnectorDataTable == null)
                    return;
                if (ListFilter != null)
                    ContentGrid.CurrentFilter = ListFilter;
                return;
            }
            // popupGrid being non-null marks that setup has already run, so this branch runs once
            // until TearDownPopup clears it.
            ContentGrid = new VelrinexGrid(Desktop as VelrinexDesktop);
            popupGrid = new PopupGrid(ContentGrid);
            ContentGrid.SelectionBox = this;
            ContentGrid.Focusable = false;
            ContentGrid.GridClick += Grid_GridClick;
            ContentGrid.TableView.GotFocus += OnTextBoxGotFocus;
        }

        private void TearDownPopup() {
            if (popupGrid == null)
                return;
            // Handlers are removed before Dispose so the discarded grid no longer calls back into
            // this control.
            ContentGrid.GridClick -= Grid_GridClick;
            ContentGrid.TableView.GotFocus -= OnTextBoxGotFocus;
            ContentGrid.Dispose();
            ContentGrid = null;
            popupGrid = null;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            this.Log(string.Format("", Name), null, "");
            // Only unmodified Down, Up, Enter or Tab go to ComboBox_KeyDown, and the base handler
            // is skipped when that marks the event handled.
            if (Keyboard.Modifiers == ModifierKeys.None
                && (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Enter || e.Key == Key.Tab)) {
                ComboBox_KeyDown(FiltertextBox, e);
                if (e.Handled)
                    return;
            }
            base.OnPreviewKeyDown(e);
        }

        public TextBox GetTextBox() {
            return FiltertextBox;
        }

        private DelayHelper GetOrCreateDebounceHelper() {
            // The helper is created on first use and reused afterwards.
            return DebounceHelper ?? (DebounceHelper = new DelayHelper());
        }

        public void Reset() {
            Value = null;
            SelectedText = null;
            PendingFilterText = null;
        }

        public void ShowPopup(UIElement filterTextbox) {
            // This does nothing before setup or while already open, so capture is not taken twice.
            if (popupGrid == null || popupGrid.IsOpen)
                return;
            popupGrid.Show(filterTextbox);
            Mouse.Capture(this, CaptureMode.SubTree);
            IsPopupShown = true;
        }

        private void HandlePreviewMouseDown(object sender, MouseButtonEventArgs e) {
            IsDropDownOpen = true;
        }

        private void OnKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Gaining focus is ignored, and focus still inside the grid's table view keeps the
            // drop-down open.
            if ((bool)e.NewValue)
                return;
            IsPopupShown = false;
            if (!ContentGrid.TableView.IsKeyboardFocusWithin)
                IsDropDownOpen = false;
        }

        private void OnTextBoxGotFocus(object sender, RoutedEventArgs e) {
            // This skips capturing again when the popup is already marked shown.
            if (IsPopupShown)
                return;
            Mouse.Capture(this, CaptureMode.SubTree);
            IsPopupShown = true;
        }

        public void ClosePopup(bool releaseMouseCapture = true) {
            if (popupGrid == null)
                return;
            // Capture is released only if the popup is open and the caller asks for it, and IsOpen
            // is set false either way.
            if (popupGrid.IsOpen & releaseMouseCapture)
                ReleaseMouseCapture();
            popupGrid.IsOpen = false;
        }
    }
}
