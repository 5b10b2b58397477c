/*
 * Part of a selection box control that pairs a filter text box with a grid drop-down.
 * GetDatabaseObjectName decides which database object the control refers to, falling back step by
 * step through related fields and data tables. DoFilter schedules a grid reload on the UI
 * dispatcher, waits while x_lock is 1, then puts the caret at the end of the filter text and opens
 * the drop-down. SetValue, SetValues and grid clicks all go through SetExtended. Mouse, focus and
 * open-record events are passed on to handler fields stored on the control, and nothing happens
 * when a handler is unset.
 */
using DevExpress.Xpf.Editors;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Logging;
using Velrinex.Client.Common.Logging;


namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSelectionbox.xaml
    /// </summary>
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        /// <summary>
        /// Backing store for DatabaseObjectName. A non-null value here takes priority over every
        /// other source in GetDatabaseObjectName.
        /// </summary>
        private string _databaseObjectName;

        public string DatabaseObjectName
        { 
            get
            {
                return _databaseObjectName;
            }
            set
            {
                _databaseObjectName = value;
            }
        }
        /// <summary>
        /// Resolves the object name in a fixed order: the explicit DatabaseObjectName, then the
        /// field resolved through the detail view's field mapping, then Field.LinkDatabaseObject, then the
        /// server connector data table's name. Returns null when none of these yields a value.
        /// </summary>
        public string GetDatabaseObjectName()
        {
            // An explicit name ends the lookup at once, so the field mapping and data tables are
            // never consulted.
            if (DatabaseObjectName != null)
                return DatabaseObjectName;
            // Mapping lookup applies only when the field has a non-default type. Otherwise the
            // code goes straight to Field.LinkDatabaseObject.
            if (Field.Type != default(eFieldType))
            {
                cField f = null;
                cField subField = null;
                if (detailView != null)
                {
                    // Finds the parent of Field among the detail view's data table fields.
                    f = Field.GetParentField(detailView.ConnectorDataTable.Fields);
                    if (f != null)
                    {
                        // Goes one level further up, to the parent of that parent, using the same
                        // field list.
                        subField = f.GetParentField(detailView.ConnectorDataTable.Fields);
                    }
                }
                // Without a detail view, f stays null, so resolution falls through to
                // Field.LinkDatabaseObject.
                if (f != null)
                {
                    // When both exist, the grandparent's LinkDatabaseObject is returned, even if
                    // it is null, and no later fallback is tried.
                    if (subField != null)
                        return subField.LinkDatabaseObject;
                    return f.LinkDatabaseObject;
                }
            }
            string result = Field.LinkDatabaseObject;
            if (result != null)
                return result;
            // This is the control's own ConnectorDataTable, not the detail view's, and it is used
            // only when Field has no linked object.
            var serverConnectorDataTable = this.ConnectorDataTable;
            if (serverConnectorDataTable != null)
                return serverConnectorDataTable.ObjectName;
            return null;

        }


        /// <summary>
        /// Returns true for letters A–Z, digits, numpad digits, OEM punctuation, Space, Back,
        /// Delete and the numpad arithmetic keys. All other keys return false, including arrows,
        /// Enter, Tab and function keys.
        /// </summary>
        private static bool IsNavigationKey(Key key)
        {
            switch (key)
            {
                case Key.A:
                case Key.Add:
                case Key.B:
                case Key.Back:
                case Key.C:
                case Key.D:
                case Key.D0:
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                case Key.Delete:
                case Key.Divide:
                case Key.E:
                case Key.F:
                case Key.G:
                case Key.H:
                case Key.I:
                case Key.J:
                case Key.K:
                case Key.L:
                case Key.M:
                case Key.Multiply:
                case Key.N:
                case Key.NumPad0:
                case Key.NumPad1:
                case Key.NumPad2:
                case Key.NumPad3:
                case Key.NumPad4:
                case Key.NumPad5:
                case Key.NumPad6:
                case Key.NumPad7:
                case Key.NumPad8:
                case Key.NumPad9:
                case Key.O:
                case Key.Oem1:
                case Key.Oem102:
                case Key.Oem2:
                case Key.Oem3:
                case Key.Oem4:
                case Key.Oem5:
                case Key.Oem6:
                case Key.Oem7:
                case Key.Oem8:
                case Key.OemComma:
                case Key.OemMinus:
                case Key.OemPeriod:
                case Key.OemPlus:
                case Key.P:
                case Key.Q:
                case Key.R:
                case Key.S:
                case Key.Space:
                case Key.Subtract:
                case Key.T:
                case Key.U:
                case Key.V:
                case Key.W:
                case Key.X:
                case Key.Y:
                case Key.Z:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Raises the filterChanged flag and copies the filter text box's current text into
        /// SelectedText, so later filtering sees both together.
        /// </summary>
        private void CaptureFilterText()
        {
            filterChanged = true;
            SelectedText = FiltertextBox.Text;
        }

        /// <summary>
        /// Declared with new-style hiding of the inherited Focus. A call made through a
        /// VelrinexSelectionbox reference moves focus into the filter text box, while a call
        /// through a UIElement reference uses the base method. A null text box is skipped.
        /// </summary>
        public void Focus()
        {
            this.FiltertextBox?.Focus() ;
        }

        public void SelectAll()
        {
            this.FiltertextBox?.SelectAll();
        }

        /// <summary>
        /// Awaits SetExtended. recordGuid and focusNextControl are passed to nothing in this body.
        /// </summary>
        public async Task SetValue(string recordGuid, bool focusNextControl = true)
        {
            await SetExtended();
        }

        /// <summary>
        /// Same path as SetValue, for a list of record GUIDs.
        /// </summary>
        public async Task SetValues(List<string> recordGuids, bool focusNextControl = true)
        {
            await SetExtended();
        }
        /// <summary>
        /// Handlers for events are async void, so exceptions from SetExtended are caught and logged
        /// here instead of escaping to the dispatcher.
        /// </summary>
        private async void Grid_GridClick(object sender, GridClickEventArgs e)
        {
            try
            {
                await SetExtended();
                this.LogInfo("hier gehts nicht mehr weiter, da der event nicht angeworfen wird ");
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ex);
            }
        }

        /// <summary>
        /// Clears read-only first, then queues the rest on the UI thread. Once the dispatcher has
        /// begun shutting down, nothing is queued.
        /// </summary>
        private async void DoFilter(object stateInfo)
        {
            this.IsReadOnly = false;
            if (this.Dispatcher != null)
            {
                if (!this.Dispatcher.HasShutdownStarted)
                {
                    this.Dispatcher.BeginInvoke(new Action(async() =>
                    {
                        await Task.Delay(10);
                        await LoadGridData();
                        // Polls every 10 ms until x_lock is no longer 1. The caret and drop-down
                        // updates below happen only after that.
                        while (x_lock == 1)
                        {
                            await Task.Delay(10);
                        }

                        // The caret is first set to 0, then moved to the end of the text. For
                        // filter text "abc" it ends at index 3. _caretCalculated is set to true
                        // before each assignment.
                        this._caret = 0;
                        this._caretCalculated = true;
                        this.FiltertextBox.CaretIndex = this._caret;
                        this._caret = _caret + FiltertextBox.Text.Length;
                        this._caretCalculated = true ;
                        this.FiltertextBox.CaretIndex = this._caret;
                        this.IsDropDownOpen = true;
                    }));
                }
            }
        }

        public async Task SetExtended()
        {

        }

        private async Task<bool> LoadGridData(bool forceFilter = false)
        {
            return true;
        }

        /// <summary>
        /// Forwards the focus change, with sender and args unchanged, to gotKeyboardFocusHandler
        /// when one is set.
        /// </summary>
        private void OnFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (this.gotKeyboardFocusHandler != null)
            {
                this.gotKeyboardFocusHandler(sender, e);
            }
        }

        /// <summary>
        /// Passes the mouse-down args to keyDownHandler when one is set.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.keyDownHandler != null)
            {
                this.keyDownHandler(sender, e);
            }
        }

        /// <summary>
        /// Passes the mouse-up args to previewMouseLeftButtonDownHandler when one is set.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.previewMouseLeftButtonDownHandler != null)
            {
                this.previewMouseLeftButtonDownHandler(sender, e);
            }
        }

        private void RaiseOpenRecordInDetailViewWithFlag(object sender, RoutedEventArgs e)
        {
            if (this.openRecordHandler != null)
            {
                // The first argument is true only when Alt is the sole modifier held, because the
                // comparison is exact (Alt+Shift gives false). The second argument is the flag,
                // true here.
                this.openRecordHandler(this, new OpenRecordInDetailViewEventArgs(Keyboard.Modifiers == ModifierKeys.Alt, true));
            }
        }

        private void RaiseOpenRecordInDetailViewWithoutFlag(object sender, RoutedEventArgs e)
        {
            if (this.openRecordHandler != null)
            {
                // Same as the flagged variant, except that the second argument is false.
                this.openRecordHandler(this, new OpenRecordInDetailViewEventArgs(Keyboard.Modifiers == ModifierKeys.Alt, false));
            }
        }
    }
}
