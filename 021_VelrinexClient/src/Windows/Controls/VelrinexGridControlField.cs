/*
 * Edits a field in a grid row that refers to a record, showing that record's display text and
 * offering a popup grid to pick another. The drop-down button, the select button and F3 first
 * build DataTable from the parent's object, limited to the row matching the parent's
 * UserRightIdentifier, and then start filtering with it. A click in the popup grid writes the
 * chosen record's display text under the desktop lock and closes the popup. Typing updates
 * FilterText and raises TextChanged. These paths share DataTable, _filteringIsActive and
 * CurrentlySettingFromGrid.
 */
namespace Velrinex.Client.Windows.Controls;

using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using global::Common.Logging;

using Velrinex.Types;
using Velrinex.Database;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Windows.Controls.Version_2.Dashboard.SettingsBar.ReportSettings;

public class VelrinexGridControlField : VelrinexGridControlFieldBase
{
    /// <summary>
    /// Defaults to an empty string; every change runs OnTextChanged, which hands the value to
    /// UpdateText.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(VelrinexGridControlField), new PropertyMetadata(string.Empty, OnTextChanged));

    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is VelrinexGridControlField me)
        {
            // A null new value is passed on as an empty string.
            me.UpdateText(e.NewValue?.ToString() ?? string.Empty);
        }
    }


    private readonly VelrinexGrid _myParent;
    /// <summary>
    /// Counts calls to UpdateText. Only the first call writes to EditText: setting "A" and then "B"
    /// leaves "A" in the box.
    /// </summary>
    private int UpDownCounter = 0;
    /// <summary>
    /// Marks a text change that comes from a grid pick, so mycb_KeyUp skips filtering and
    /// TextChanged for it. mycb_KeyUp clears it again on every run.
    /// </summary>
    private bool CurrentlySettingFromGrid = false;


    protected override IServerConnector Connector => _myParent.ConnectorDataTable.Connector;

    /// <summary>
    /// An async void handler, so exceptions are caught and logged here instead of escaping. The
    /// flag is set before the text changes, and the popup closes only after SetValue, inside the
    /// desktop lock.
    /// </summary>
    protected override async void Grid_GridClick(object sender, GridClickEventArgs e)
    {
        var desktop = this._myParent.Desktop;
        try
        {
            this.LogInfo("Grid click " + e.RecordGUID + " started", null, "Grid_GridClick");
            CurrentlySettingFromGrid = true;
            await VelrinexDesktop.CallWithLockWait(desktop, async () =>
            {
                await this.SetValue(e.RecordGUID);
                if (this._myPopup != null)
                {
                    this._myPopup.IsOpen = false;
                }
            }, true);
            this.LogInfo("Grid click " + e.RecordGUID + " finished", null, "Grid_GridClick");
        }
        catch (Exception ex)
        {
            this.LogError(ex, "Grid_GridClick");
        }
    }

    private DataViewBase _tableView;
    private DataViewBase TableView
    {
        get { return _tableView; }
        set { _tableView = value; }
    }
    /// <summary>
    /// Field.Name is the column used for display-text lookups, and its part before the last dot
    /// names the table part.
    /// </summary>
    public cField Field { get; set; }

    private bool OpenPopupOnTyping { get; }

    private ServerConnectorDataTable DataTable { get; set; }

    /// <summary>The text typed into the field, kept while the list is filtered by it.</summary>
    private string FilterText { get; set; }


    #region TextProperty

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// Raised by mycb_KeyUp with the original event arguments, but not for changes caused by a grid
    /// pick.
    /// </summary>
    public event TextChangedEventHandler TextChanged;

    #endregion TextProperty 


    private int CountChar(string text, char character)
    {
        return text.Count(c => c == character);
    }

    /// <summary>
    /// Looks up the display text for the given id in the parent grid, using the field name as the
    /// column. It writes that text into EditText and selects all of it so the next keystroke
    /// replaces it. Failures are logged, not rethrown.
    /// </summary>
    private async Task SetValue(object guid)
    {
        try
        {
            string columnName = this.Field.Name;
            var tb = EditText;
            string id = await this._myParent.GetDisplayTextById(columnName, guid);
            tb.Text = id;
            EditText.Focus();
            EditText.SelectAll();
        }
        catch (Exception ex)
        {
            this.Log(ex, MethodBase.GetCurrentMethod(), true, LogLevel.Error, "SetValue");
        }
    }

    protected override async Task SetValueFromActiveRow()
    {
        // Passes the active popup record's id to SetValue, the same path a grid click takes.
        var newGid = this.PopupGrid.GetGuidFromActiveRecord(true);
        await this.SetValue(newGid);
    }

    protected override async void ButtonDropDown_Click(object sender, RoutedEventArgs e)
    {
        this.LogInfo("Drop-down opening", null, "ButtonDropDown_Click");
        try
        {
            // A load already in progress makes the click do nothing; e.Handled also stays unset.
            if (this._filteringIsActive) return;
            var popup = this._myPopup;
            if (popup?.IsVisible == true)
            {
                this._myPopup.IsOpen = false;
            }
            else
            {
                this._filteringIsActive = true;
                await this.LoadFromRecordTableForFiltering();
                // When the load fails or finds no matching row, DataTable is null at this point
                // and filtering starts with null.
                await this.StartFiltering(true, this.DataTable);
            }

            e.Handled = true;
        }
        catch (Exception ex)
        {
            this.Log(ex, MethodBase.GetCurrentMethod(), true, LogLevel.Error, "ButtonDropDown_Click");
        }
        this.LogInfo("Drop-down finished", null, "ButtonDropDown_Click");
    }

    /// <summary>
    /// Takes the same path as F3 through OpenPopupGrid.
    /// </summary>
    protected void ButtonSelect_Click(object sender, RoutedEventArgs e)
    {
        this.OpenPopupGrid();
    }

    /// <summary>
    /// Opens the list with all records (select button, F3), as the drop-down button does when the
    /// list is closed.
    /// </summary>
    private async void OpenPopupGrid()
    {
        try
        {
            if (this._filteringIsActive) return;
            this._filteringIsActive = true;
            await this.LoadFromRecordTableForFiltering();
            await this.StartFiltering(true, this.DataTable);
        }
        catch (Exception ex)
        {
            this.Log(ex, MethodBase.GetCurrentMethod(), true, LogLevel.Error, "OpenPopupGrid");
        }
    }

    private void FocusAndSelectAll()
    {
        this.EditText.Focus();
        this.EditText.SelectAll();
    }

    private async void mycb_KeyUp(object? sender, TextChangedEventArgs e)
    {
        if (!CurrentlySettingFromGrid)
        {
            // FilterText is refreshed on every user edit, even when the popup does not open.
            this.FilterText = this.EditText.Text;
            if (this.EditText.IsFocused && this.OpenPopupOnTyping)
            {
                await this.StartFiltering(false, this.DataTable);
            }

            // The handler is copied to a local first, so the null check and the call see the same
            // delegate.
            var txtWriting = TextChanged;
            if (txtWriting is not null)
            {
                txtWriting(this, e);
            }
        }
        CurrentlySettingFromGrid = false;
    }

    /// <summary>
    /// Resets DataTable first, so every early return or exception leaves the field without a table.
    /// </summary>
    private async Task LoadFromRecordTableForFiltering()
    {
        this.DataTable = null;
        if (this._myParent?.ConnectorDataTable == null) return;

        try
        {
            var tableName = this._myParent.ConnectorDataTable.ObjectName;
            // The prefix is cut at the last dot, as in GetTablePart and GetDatabaseObjectName;
            // for "a.b.c" this gives "a.b". Throws if the name has no dot.
            var tablePart = GetTablePart();
            var rightValue = this._myParent.ConnectorDataTable.Fields["UserRightIdentifier"].ValueString;
            // These checks come after GetTablePart and the field lookup, so a name without a dot
            // throws and is logged before they run.
            if (tableName == null) return;
            if (rightValue == null) return;

            var table = new ServerConnectorDataTable(this.Connector, tableName);
            table.FieldNames = new cFieldNames();
            this.DataTable = table;

            var fields = await this.Connector.GetObjectFields(tableName, false);
            // Requests the unique index columns plus any column whose name begins with "value";
            // all other columns are left out.
            foreach (var keyValuePair in fields)
            {
                if (keyValuePair.Value.UniqueIndexField)
                {
                    this.sQLModifier.Columns.Add(keyValuePair.Key);
                }
                else if (keyValuePair.Key.StartsWith("value"))
                {
                    this.sQLModifier.Columns.Add(keyValuePair.Key);
                }
            }

            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("UserRightIdentifier", eFieldComparison.Equal, rightValue));
            // Reads at most one row, the one whose UserRightIdentifier equals the parent's value.
            this.sQLModifier.MaxRecords = 1;
            this.sQLModifier.TableName = tablePart;
            await this.sQLModifier.LoadAsync(filter, null);

            // If that row has no value in the table-part column, the columns are cleared and
            // DataTable is dropped, so filtering starts without a table.
            if (!this.sQLModifier.Fields[tablePart].HasValue)
            {
                this.sQLModifier.Clear();
                this.DataTable = null;
            }
        }
        catch (Exception ex)
        {
            this.LogError(ex, "LoadFromRecordTable");
        }
    }

    /// <summary>
    /// Created on first use through sQLModifier and reused afterwards, so its Columns carry over
    /// between loads.
    /// </summary>
    private SqlModifier sqlModifier;

    /// <summary>The query that reads the record table's row for the user's right (see SqlModifier).</summary>
    private SqlModifier sQLModifier => sqlModifier ??= new SqlModifier(this);

    /// <summary>
    /// The query of the record table: the columns asked for, the record limit and the table part
    /// it is for (kept with it; the rows are read from the object the field's DataTable was made
    /// for). It reads into the field's DataTable, whose fields it gives.
    /// </summary>
    private sealed class SqlModifier
    {
        private readonly VelrinexGridControlField owner;

        public SqlModifier(VelrinexGridControlField owner)
        {
            this.owner = owner;
        }

        public cFieldNames Columns { get; } = new cFieldNames();

        public int MaxRecords { get; set; }

        public string TableName { get; set; }

        /// <summary>
        /// An empty cFields stands in when there is no DataTable, so callers can index it without a
        /// null check.
        /// </summary>
        public cFields Fields => owner.DataTable?.Fields ?? new cFields();

        public async Task LoadAsync(cFilter filter, cOrderBy orderBy)
        {
            var table = owner.DataTable;
            // Does nothing when no DataTable is set; otherwise the columns and limit are copied
            // onto the table before it opens.
            if (table == null) return;
            table.FieldNames = Columns;
            table.MaxRecords = MaxRecords;
            await table.Open(filter, orderBy, (IServerConnectorDataTable)null);
        }

        public void Clear()
        {
            Columns.Clear();
            owner.DataTable?.Clear();
        }
    }

    /// <summary>
    /// For a field named "Orders.Customer" this returns "Orders".
    /// </summary>
    private string GetTablePart()
    {
        return Field.Name.Substring(0, Field.Name.LastIndexOf('.'));
    }

    /// <summary>
    /// Looks up the part of the field name before the last dot among the parent object's fields. It
    /// returns that field's linked database object, or an empty string when no such field exists.
    /// </summary>
    protected override async Task<string> GetDatabaseObjectName()
    {
        var tableName = Field.Name.Substring(0, Field.Name.LastIndexOf('.'));
        var fields = await this.Connector.GetObjectFields(this._myParent.ConnectorDataTable.ObjectName);
        var field = fields[tableName];

        return field != null ? field.LinkDatabaseObject : string.Empty;
    }

    private void EditText_KeyDown(object sender, KeyEventArgs e)
    {
        // F3 with Shift, Ctrl or Alt held is not handled here and passes on.
        if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.F3)
        {
            this.OpenPopupGrid();
            e.Handled = true;
        }
    }

    /// <summary>
    /// Runs for each Text change through OnTextChanged; the counter keeps growing, so only the
    /// first call ever writes to EditText.
    /// </summary>
    public void UpdateText(string newValue)
    {
        UpDownCounter++;
        if (UpDownCounter == 1)
        {
            this.EditText.Text = newValue;
        }
    }
}
