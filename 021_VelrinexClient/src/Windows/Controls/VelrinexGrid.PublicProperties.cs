/*
 * Exposes the grid's state as public properties, most of which read or write a private field or a
 * WPF dependency property directly. A few do more work. Assigning a master grid turns this grid
 * into a detail grid and copies the master's handlers. The row count is read from the connector's
 * data table. The design prefix is computed on the application dispatcher thread.
 */
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using Velrinex.Forms;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Controls.Dashboard.ViewModels.Report;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
{
    public ReportViewModel ReportViewModel { get => reportViewModel; set => reportViewModel = value; }
    /// <summary>
    /// True whenever the helper call on this grid returns a non-null value; it is evaluated fresh
    /// on each read.
    /// </summary>
    public bool IsGridDetail => StaticSelfHolder04.anLZAN2gR(this, StaticSelfHolder04.Instance03) != null;
    /// <summary>
    /// Runs DescribeState synchronously through the application dispatcher, so a background caller
    /// blocks until the UI thread has produced the string.
    /// </summary>
    public string DesignPrefix => Application.Current.Dispatcher.Invoke<string>(new Func<string>(DescribeState));
    public VelrinexGrid MasterGrid
    {
        get => (VelrinexGrid)GetValue(MasterGridProperty);
        // The handler copy happens only in this CLR setter; a value that reaches
        // MasterGridProperty through a binding or SetValue skips it.
        set
        {
            SetValue(MasterGridProperty, value);
            // Runs after SetValue, so the property already holds the master when the copy starts;
            // assigning null stores null but leaves the earlier handlers and GridType unchanged.
            CopyEventHandlers(value);
        }
    }
    public string MasterGuid
    {
        get => (string)GetValue(MasterGuidProperty);
        set => SetValue(MasterGuidProperty, value);
    }
    public object DetailItemSource
    {
        get => GetValue(DetailItemSourceProperty);
        set => SetValue(DetailItemSourceProperty, value);
    }

    public bool IsStartDesktopMenu { get => isStartDesktopMenu; set => isStartDesktopMenu = value; }

    public VelrinexSelectionbox FilterSelectionBox { get => filterSelectionBox; set => filterSelectionBox = value; }
    public VelrinexSelectionbox SelectionBox { get => designSelectionBox; set => designSelectionBox = value; }
    public VelrinexComboBox ComboBox { get => comboBox; set => comboBox = value; }
    public string SelectedDatabaseObjectGuid { get => (string)GetValue(SelectedDatabaseObjectGuidProperty); set => SetValue(SelectedDatabaseObjectGuidProperty, value); }

    public VelrinexGridColumns Columns { get => columns; set => columns = value; }
    public string ParentGUID { get => parentGuid; set => parentGuid = value; }
    public string ParentObjectName { get => detailFilterName; set => detailFilterName = value; }
    public cFilter DefaultFilter { get => defaultFilter; set => defaultFilter = value; }
    public cChildDatabaseObject ChildDatabaseObject { get => childObject; set => childObject = value; }
    public string TabHeaderText { get => activeSettingName; set => activeSettingName = value; }
    public bool IsEmbedded { get => isEmbedded; set => isEmbedded = value; }
    public string DroppedElementOnGuid { get => droppedElementOnGuid; private set => droppedElementOnGuid = value; }
    public int RowCount
    {
        get
        {
            // When there is no connector or no IDataTable, this returns 0.
            return ConnectorDataTable?.Table is IDataTable dataTable ? GetRowCount(Waypoint.anLZAN2gR(dataTable, Waypoint.Fallback)) : 0;
        }
    }
    public bool IsFullTextFilter { get => _IsFullTextFilter; set => _IsFullTextFilter = value; }
    public object SelectRowTag { get => selectRowTag; set => selectRowTag = value; }
    public bool IsQuickfilter { get => isQuickfilter; set => isQuickfilter = value; }
    public bool CanDoQuickfilter { get => canDoQuickfilter; set => canDoQuickfilter = value; }
    private cFilter GetFilterOverride()
    {
        return filterOverride;
    }
    private void SetFilterOverride(cFilter value)
    {
        filterOverride = value;
    }
    public ServerConnectorDataTable ConnectorDataTable { get => connectorDataTable; set => connectorDataTable = value; }
    public bool TooMuchRecords { get => isFilterApplied; set => isFilterApplied = value; }
    public Dictionary<string, object> Attributes { get => _Attributes; set => _Attributes = value; }
    /// <summary>
    /// Returns null when Grid is null instead of throwing, so callers must check the result.
    /// </summary>
    public DevExpress.Xpf.Grid.DataViewBase TableView => Grid == null ? null : Grid.View;

    /// <summary>
    /// Returns null both when Grid is null and when the current view is not a TreeListView, because
    /// of the as cast.
    /// </summary>
    public DevExpress.Xpf.Grid.TreeListView TreeListView => Grid == null ? null : Grid.View as DevExpress.Xpf.Grid.TreeListView;
    private DevExpress.Xpf.Grid.DataViewBase GetGridView()
    {
        // Reads gridDataControl1 directly with no null check, unlike TableView, which goes through
        // Grid.
        return gridDataControl1.View;
    }
    public string FulltextSearchType
    {
        get => _FulltextSearchType == string.Empty ? "" : _FulltextSearchType;
        set => _FulltextSearchType = value;
    }
    public IActiveSetting ActiveSetting { get => activeSetting; set => activeSetting = value; }
    public string BIObjectName { get => biObjectName; set => biObjectName = value; }
    public string ReportObjectName { get => reportObjectName; set => reportObjectName = value; }
    private void CopyEventHandlers(VelrinexGrid source)
    {
        // A null master leaves this grid's type and handlers as they were.
        if (source == null)
        {
            return;
        }
        // Marks this grid as a detail grid before it takes anything from the master.
        GridType = Velrinex.Client.Windows.Controls.GridType.Detail;
        // The two helper calls take this grid and values read from the master.
        DesktopBinder.anLZAN2gR(this, InstanceHolder167.anLZAN2gR(source, InstanceHolder167.Instance03), DesktopBinder.PfjZyhkq57f);
        SingletonHolder71.anLZAN2gR(this, CacheTiers.anLZAN2gR(source, CacheTiers.Primary), SingletonHolder71.Instance01);
        // The handler fields are copied as references when the master is assigned. If the master
        // later assigns a new delegate to one of these fields, this grid keeps the old one.
        showDetailRecordHandler = source.showDetailRecordHandler;
        afterRefreshHandler = source.afterRefreshHandler;
        newDetailRecordHandler = source.newDetailRecordHandler;
        afterSelectRowHandler = source.afterSelectRowHandler;
    }
}
