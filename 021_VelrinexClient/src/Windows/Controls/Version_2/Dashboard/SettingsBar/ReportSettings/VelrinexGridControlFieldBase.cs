/*
 * A text-entry control with a drop-down grid: the user types a value and a popup grid shows
 * matching rows from a server connector, then arrow keys move through the rows and Tab or Enter
 * turns the active row into the value. Subclasses supply the connector, the database object name,
 * the click handlers and how the active row becomes the value. StartFiltering is the entry point:
 * it creates the popup once, then ShowFilterData either does a first full load through
 * LoadGridData and fillGrid or, once a data table exists, reuses the grid with a search string and
 * LoadNew.
 */
using Common.Logging;
using DevExpress.Xpf.Grid;
using Velrinex;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls.Version_2.Dashboard.SettingsBar.ReportSettings
{
    public abstract partial class VelrinexGridControlFieldBase : UserControl
    {

        #region ___________________________________________________________ 1. Members
        /// <summary>
        /// Popup that wraps PopupGrid; it stays null until CreatePopupUp runs, which is why the key
        /// handler checks it for null and for IsVisible before acting.
        /// </summary>
        protected PopupGrid _myPopup;
        /// <summary>
        /// Desktop handed to CallWithLockWait when Tab or Enter commits a row.
        /// </summary>
        protected VelrinexDesktop _desktop;
        /// <summary>
        /// StartFiltering clears this flag once a filter pass has finished.
        /// </summary>
        protected bool _filteringIsActive;
        #endregion


        #region ___________________________________________________________ 2. Properties
        protected VelrinexGrid PopupGrid { get; set; }

        /// <summary>
        /// Row context stored by LoadGridData and passed on to fillGrid.
        /// </summary>
        protected ServerConnectorDataTable FromRecord { get; set; }
        #endregion


        #region ___________________________________________________________ 3. Contructors
        public VelrinexGridControlFieldBase()
        {
            this.InitializeComponent();
        }
        #endregion


        #region ___________________________________________________________ 4. Public methods
        #endregion


        #region ___________________________________________________________ 5. Protected methods
        /// <summary>
        /// Grid_GridClick is subscribed to the popup grid in CreatePopupUp, ButtonDropDown_Click is
        /// attached to the drop-down button in InitSelectionBoxControls, SetValueFromActiveRow runs
        /// on Tab or Enter, and the connector and object name feed fillGrid.
        /// </summary>
        protected abstract void Grid_GridClick(object sender, GridClickEventArgs e);
        protected abstract void ButtonDropDown_Click(object sender, RoutedEventArgs e);
        protected abstract Task SetValueFromActiveRow();
        protected abstract Task<string> GetDatabaseObjectName();
        protected abstract IServerConnector Connector { get; }

        /// <summary>
        /// Builds the grid and popup only on the first call, so repeated calls are no-ops and
        /// GridClick is subscribed only once.
        /// </summary>
        protected virtual void CreatePopupUp()
        {
            if (this._myPopup == null)
            {
                this.PopupGrid = new VelrinexGrid((VelrinexDesktop)null);
                this._myPopup = new PopupGrid(this.PopupGrid);
                this.PopupGrid.GridClick += Grid_GridClick;
            }
        }

        /// <summary>
        /// Shows the drop-down button as a tab stop and collapses the select button.
        /// </summary>
        protected void InitSelectionBoxControls()
        {
            this.PathButtonDropDown.Data = Geometry.Parse("");
            this.ButtonDropDown.Visibility = Visibility.Visible;
            KeyboardNavigation.SetIsTabStop(this.ButtonDropDown, true);
            this.ButtonDropDown.PreviewMouseDown += new MouseButtonEventHandler(this.ButtonDropDown_Click);
            // This handler is added after ButtonDropDown_Click, so the click logic runs first and
            // then the event is marked handled, which stops the mouse-down from being treated as
            // handled input further along the route.
            this.ButtonDropDown.PreviewMouseDown += new MouseButtonEventHandler(this.ButtonDropDown_PreviewMouseDown);
            this.ButtonSelect.Visibility = Visibility.Collapsed;
            KeyboardNavigation.SetIsTabStop(this.ButtonSelect, true);
        }

        private void ButtonDropDown_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// As an async void handler, any exception is caught and logged here rather than escaping.
        /// It only reacts when no modifier key is held, so Shift+Tab and similar keys pass through,
        /// and only while the popup is visible; otherwise the keys reach the text box as usual.
        /// </summary>
        protected async void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (Keyboard.Modifiers == ModifierKeys.None)
                {
                    switch (e.Key)
                    {
                        case Key.Tab:
                        case Key.Enter:
                            if (this._myPopup != null && this._myPopup.IsVisible)
                            {
                                // Tab and Enter commit the active row and close the popup while
                                // holding the desktop lock.
                                await VelrinexDesktop.CallWithLockWait(this._desktop, async () =>
                                {
                                    await this.SetValueFromActiveRow();
                                    this._myPopup.IsOpen = false;
                                    e.Handled = true;
                                }, true);
                            }
                            break;
                        case Key.Escape:
                            if (this._myPopup != null && this._myPopup.IsVisible)
                            {
                                this._myPopup.IsOpen = false;
                                e.Handled = true;
                            }
                            break;
                        case Key.Up:
                            if (this._myPopup != null && this._myPopup.IsVisible)
                            {
                                // Up and Down move the grid's focused row while keyboard focus
                                // stays in the text box.
                                this.PopupGrid.TableView.MovePrevRow();
                                e.Handled = true;
                            }
                            break;
                        case Key.Down:
                            if (this._myPopup != null && this._myPopup.IsVisible)
                            {
                                this.PopupGrid.TableView.MoveNextRow();
                                e.Handled = true;
                            }
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogException(ex, null, false, LogLevel.Error, "");
            }
        }
        #endregion


        #region ___________________________________________________________ 6. Private methods
        #endregion


        #region ___________________________________________________________ 7. Private Event Handlers
        /// <summary>
        /// Selecting all text on load means the first keystroke replaces the existing value.
        /// </summary>
        protected void EditText_Loaded(object sender, RoutedEventArgs e)
        {
            this.EditText.SelectAll();
            this.EditText.Focus();
        }
        #endregion

        #region ___________________________________________________________ 8. IFilteringHandler
        /// <summary>
        /// After the popup is filled, any selection collapses to a caret at the end so typing
        /// appends. For example, with "abc" fully selected the caret moves to index 3.
        /// </summary>
        protected async Task StartFiltering(bool showAllRecords, ServerConnectorDataTable fromRecord)
        {
            this.LogDebug("", null, "");
            this.CreatePopupUp();
            await this.ShowFilterData(showAllRecords, fromRecord);
            if (this.EditText.SelectionLength > 0)
            {
                this.EditText.CaretIndex = this.EditText.Text.Length;
            }
            this._filteringIsActive = false;
            this.LogDebug("", null, "");
        }

        /// <summary>
        /// The path depends on whether the grid already has a data table. On the first load a row
        /// is focused only if LoadGridData reports success. On later calls the trimmed text becomes
        /// the search string unless all records are wanted, and the grid reloads through LoadNew.
        /// </summary>
        protected async Task ShowFilterData(bool showAllRecords, ServerConnectorDataTable fromRecord)
        {
            this.LogDebug("", null, "");
            if (this.PopupGrid?.ConnectorDataTable == null)
            {
                if (await this.LoadGridData(showAllRecords, fromRecord))
                {
                    this._myPopup.PlacementTarget = this.EditText;
                    // The text is trimmed first, so whitespace-only input such as "  " counts as
                    // empty and focuses the first row.
                    if (showAllRecords || this.EditText.Text.Trim().Length <= 0)
                    {
                        this.PopupGrid?.TableView.MoveFirstRow();
                    }
                    else if (this.PopupGrid != null && this.PopupGrid.gridDataControl1.VisibleRowCount > 0)
                    {
                        this.PopupGrid.TableView.MoveNextRow();
                    }
                }
            }
            else
            {
                if (!showAllRecords)
                {
                    this.PopupGrid.TableView.SearchString = this.EditText.Text.Trim();
                }
                await this.PopupGrid.LoadNew(true, false, false, fromRecord);
                this._myPopup.PlacementTarget = this.EditText;
                // If there is text and at least one row, the old focus is cleared and the first
                // row is focused; an empty box resets focus instead.
                if (this.EditText.Text.Trim().Length > 0)
                {
                    if (this.PopupGrid.gridDataControl1.VisibleRowCount > 0)
                    {
                        this.PopupGrid.ClearFocusedRow();
                        this.PopupGrid.TableView.MoveFirstRow();
                    }
                }
                else
                {
                    this.PopupGrid.ResetFocus();
                }
            }
            this.LogDebug("", null, "");
        }

        /// <summary>
        /// Returns false only when an exception is caught and logged; otherwise true. The trimmed
        /// text is passed as the mask filter unless showAllRecords is set or the text is blank, in
        /// which case fillGrid gets null and loads unfiltered.
        /// </summary>
        protected async Task<bool> LoadGridData(bool showAllRecords, ServerConnectorDataTable fromRecord)
        {
            bool result = true;
            try
            {
                this.FromRecord = fromRecord;

                string maskedFilter = string.Empty;
                if (!showAllRecords && this.EditText.Text.Trim().Length > 0)
                {
                    maskedFilter = this.EditText.Text.Trim();
                }

                VelrinexGrid grid = null;
                IServerConnector connector = null;
                if (maskedFilter.Length > 0)
                {
                    grid = this.PopupGrid;
                    connector = this.Connector;
                    string databaseObjectName = await this.GetDatabaseObjectName();
                    await grid.fillGrid(connector, databaseObjectName, null, maskedFilter, GridType.DropDown, true, null, this.FromRecord);
                }
                else
                {
                    grid = this.PopupGrid;
                    connector = this.Connector;
                    string databaseObjectName = await this.GetDatabaseObjectName();
                    await grid.fillGrid(connector, databaseObjectName, null, null, GridType.DropDown, true, null, this.FromRecord);
                }

                // When text was typed and rows came back, the focus moves to the next row.
                if (this.EditText.Text.Trim().Length > 0 && this.PopupGrid.gridDataControl1.VisibleRowCount > 0)
                {
                    this.PopupGrid.TableView.MoveNextRow();
                }
                // This is a no-op if the popup already exists, and it ensures the popup is there
                // before its placement target is set to the text box.
                this.CreatePopupUp();
                this._myPopup.PlacementTarget = this.EditText;
                if (this.EditText.SelectionLength > 0)
                {
                    this.EditText.CaretIndex = this.EditText.Text.Length;
                }
            }
            catch (System.Exception ex)
            {
                this.Log(ex, MethodBase.GetCurrentMethod(), true, LogLevel.Error, "FeldAuswahlfeld");
                result = false;
            }
            return result;
        }
        #endregion
    }
}
