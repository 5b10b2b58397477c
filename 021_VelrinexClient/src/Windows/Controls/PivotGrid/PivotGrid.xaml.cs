/*
 * Hosts a DevExpress pivot grid for one report tile and exposes it to the desktop through the
 * plugin and report interfaces. Report data arrives either through UpdateReportData, which copies
 * the view model's table, or through CreatePivotGrid. Both set DataTable, whose change callback
 * turns the table's default view into DataSource. The constructor wires up the settings bar, the
 * pivot popup menu handler and a serializer hook that gathers format conditions. Before a pivot
 * context menu opens, its handler decides whether the total-toggle button appears and stores the
 * target field in the button's Tag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.ViewModels.Report;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.PivotGrid.SettingsBar;
using Velrinex.Client.Windows.Controls.PivotGrid;
using Velrinex.Client.Windows.ControlsV2;
using DevExpress.Xpf.Core.Serialization;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Microsoft.Win32;
using Velrinex.Forms;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    public partial class PivotGrid : UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControlV2, IDesktopUserControlWithSettings, IReportUIGrid
    {
        private List<ColumnDefinition2> fieldItems;
        private DesignSetting designSetting;
        /// <summary>
        /// Null until the serializer hook meets its first format condition. After that, it receives
        /// each format condition that the hook is asked about.
        /// </summary>
        private List<FormatConditionBase> formatConditions;
        private ReportViewModel reportModel;
        private bool isUpdating;
        private IServerConnector serverConnector;
        private IEvents pluginEvents;
        private bool isDefault;
        private VelrinexDesktop desktop;
        private VelrinexPopupMenu contextMenu;

        private static readonly int initializationStage = 5;

        /// <summary>
        /// Has no default value, so it stays null until it is set directly or a DataTable with
        /// loaded data is assigned.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyPropertyHelper.Register<object, PivotGrid>(null);



        /// <summary>
        /// Each time the value changes, DataTablePropertyChangedCallback runs, so DataSource
        /// follows the table.
        /// </summary>
        public static readonly DependencyProperty DataTableProperty = DependencyPropertyHelper.Register<ServerConnectorDataTable, PivotGrid>(new FrameworkPropertyMetadata(DataTablePropertyChangedCallback));

        /// <summary>
        /// Hands the rows of the assigned table (its default view) to DataSource; a null table, or
        /// one without loaded data, sets DataSource to null.
        /// </summary>
        private static void DataTablePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PivotGrid pivotGrid)
            {
                var dataTable = e.NewValue as ServerConnectorDataTable;
                pivotGrid.DataSource = dataTable?.Table?.DefaultView;
            }
        }


        public static readonly DependencyProperty SettingsVisibleProperty = DependencyPropertyHelper.Register<bool, PivotGrid>();

        public ReportViewModel ReportViewModel
        {
            get => reportModel;
            set
            {
                // The model is stored before SetupUiElements runs, so that method sees the new
                // model. Setup also runs again when the same model is assigned.
                this.reportModel = value;
                this.SetupUiElements();
            }
        }

        public static readonly DependencyProperty ReportNameProperty = DependencyPropertyHelper.Register<string, PivotGrid>();
        public string ReportName
        {
            get => (string)GetValue(ReportNameProperty);
            set => SetValue(ReportNameProperty, value);
        }

        public static readonly DependencyProperty ReportTypeNameProperty = DependencyPropertyHelper.Register<string, PivotGrid>();
        public string ReportTypeName
        {
            get => (string)GetValue(ReportTypeNameProperty);
            set => SetValue(ReportTypeNameProperty, value);
        }

        public static readonly DependencyProperty ReportGuidProperty = DependencyPropertyHelper.Register<string, PivotGrid>();
        public string ReportGuid
        {
            get => (string)GetValue(ReportGuidProperty);
            set => SetValue(ReportGuidProperty, value);
        }

        public DesignSetting SelectedDesignSetting { get => designSetting; set => designSetting = value; }

        public bool SettingsVisible
        {
            get => (bool)GetValue(SettingsVisibleProperty);
            set => SetValue(SettingsVisibleProperty, value);
        }

        public static readonly DependencyProperty IsChartVisibleProperty = DependencyPropertyHelper.Register<bool, PivotGrid>();

        /// <summary>
        /// True while the tile shows its chart instead of the pivot table; the view hides the pivot
        /// control then.
        /// </summary>
        public bool IsChartVisible
        {
            get => (bool)GetValue(IsChartVisibleProperty);
            set => SetValue(IsChartVisibleProperty, value);
        }

        /// <summary>
        /// Returns the inner control's own collection, so changes made through it change the grid's
        /// fields.
        /// </summary>
        public ObservableCollection<PivotGridField> Fields => PivotGridControl.Fields;

        public object DataSource
        {
            get => GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public ServerConnectorDataTable DataTable
        {
            get => (ServerConnectorDataTable)GetValue(DataTableProperty);
            set => SetValue(DataTableProperty, value);
        }




        public PivotGrid() : base()
        {
            this.fieldItems = new List<ColumnDefinition2>();
            this.SettingsVisible = false;
            InitializeComponent();
            // Makes this control the data context for everything under GridRoot, so its properties
            // can be bound by name there.
            this.GridRoot.DataContext = this;
            // Gives the settings bar a back reference to this control.
            this.PivotGridSettingsBar.PivotGrid = this;
            this.PivotGridControl.PopupMenuShowing += OnPopupMenuShowing;
            // The DevExpress serializer calls this hook for each collection item of
            // PivotGridControl while it serializes the control.
            DXSerializer.AddShouldSerializeCollectionItemHandler(this.PivotGridControl, PivotGridControl_XtraShouldSerializeField);
        }

        private void OnPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            PivotGridField gridColumn = null;
            // Works out which field the menu belongs to. gridColumn stays null for other menu
            // types and for grand total values.
            switch (e.MenuType)
            {
                case PivotGridMenuType.Header:
                    gridColumn = e.HitInfo.Field;
                    break;
                case PivotGridMenuType.FieldValue:
                {
                    var eValue = e.Value as PivotFieldValueEventArgs;
                    if (eValue.ValueType == FieldValueType.GrandTotal)
                        break;
                    // A column value yields its data field and a row value yields the row field
                    // itself. The field is used only when CanMoveField allows it.
                    var field = eValue.IsColumn ? eValue.DataField : eValue.Field;
                    if (this.CanMoveField(field))
                        gridColumn = field;
                    break;
                }
                case PivotGridMenuType.FieldListHeader:
                    // In the field list, the field comes from MenuInfo rather than HitInfo.
                    var fieldValueInfo = e.MenuInfo;
                    gridColumn = fieldValueInfo.Field;
                    break;
                default:
                    break;
            }

            // The button is hidden first, so a menu without a named field never shows it.
            this.btnToggleColumnTotal.IsVisible = false;
            if (gridColumn == null || string.IsNullOrEmpty(gridColumn.FieldName))
                return;

            this.btnToggleColumnTotal.IsVisible = true;
            // The label is one localized text when the field's totals are hidden (None) and the
            // other text otherwise.
            this.btnToggleColumnTotal.Content = gridColumn.TotalsVisibility == FieldTotalsVisibility.None
                ? Program.Localized(LanguageHelperClass.PermissionForReportColumn.SecurityConfidential)
                : Program.Localized(LanguageHelperClass.PermissionForReportColumn.SecurityPublic);
            // The field is kept in Tag so it can be read back when the button is used.
            this.btnToggleColumnTotal.Tag = gridColumn;
        }

        private bool CanMoveField(PivotGridField gridColumn)
        {
            // Any field outside the row area qualifies.
            if (gridColumn.Area is not
                FieldArea.RowArea) return true;

            // A row field qualifies unless it is the last one. With three row fields (indices 0,
            // 1, 2), the count is 3, so index 2 returns false while indices 0 and 1 return true.
            return gridColumn.AreaIndex != this.PivotGridControl.GetFieldCountByArea(FieldArea.RowArea) - 1;
        }

        /// <summary>
        /// A left click on the pivot grid (the view's PreviewMouseLeftButtonDown) gives it the
        /// keyboard focus.
        /// </summary>
        private void PivotGridControl_OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.PivotGridControl.Focus();
        }

        /// <summary>
        /// Shows the settings panel when hidden and hides it when shown (the panel's minimize button).
        /// </summary>
        public void ToggleSettingBar()
        {
            this.SettingsVisible = !this.SettingsVisible;
        }

        /// <summary>
        /// Shows the report view model's current table (setting DataTable fills DataSource); without
        /// a view model nothing changes.
        /// </summary>
        public Task UpdateReportData()
        {
            if (this.reportModel != null)
                this.DataTable = this.reportModel.DataTable;
            return Task.CompletedTask;
        }

        public Task ShowSettings()
        {
            // Unlike ToggleSettingBar, this only shows the panel. If the panel is already shown,
            // nothing changes.
            this.SettingsVisible = true;
            return Task.CompletedTask;
        }

        private void PivotGridControl_XtraShouldSerializeField(object sender, XtraShouldSerailizeCollectionItemEventArgs e)
        {
            // Items that are not format conditions are ignored. The event args are never changed,
            // so the serializer's own decision on writing the item stands.
            var fcb = e.Item as FormatConditionBase;
            if (fcb == null)
                return;
            if (this.formatConditions == null)
                this.formatConditions = new List<FormatConditionBase>();
            this.formatConditions.Add(fcb);
        }

        public static PivotGrid CreatePivotGrid(ReportViewModel viewModel, string reportName, string reportGuid, IServerConnector connector, ServerConnectorDataTable dataTable)
        {
            var grid = new PivotGrid();
            // BeginInit and EndInit bracket the setup, so the control's Initialized event is
            // raised only after all the properties below are set.
            grid.BeginInit();
            // The view model goes first, so SetupUiElements runs before the name, guid, connector
            // and data are assigned.
            grid.ReportViewModel = viewModel;
            grid.ReportName = reportName;
            grid.ReportGuid = reportGuid;
            grid.Connector = connector;
            // Set last. Its change callback fills DataSource from the table's default view.
            grid.DataTable = dataTable;
            grid.EndInit();
            return grid;
        }

        public IServerConnector Connector
        {
            get { return serverConnector; }
            set { serverConnector = value; }
        }

        public IEvents Events
        {
            get { return pluginEvents; }
            set { pluginEvents = value; }
        }

        public bool Default
        {
            get { return isDefault; }
            set { isDefault = value; }
        }

        /// <summary>
        /// Does nothing. The connector is stored only through the Connector property.
        /// </summary>
        public void Init(IServerConnector connector)
        {
        }

        /// <summary>
        /// Events are not handled, and the returned task is already complete.
        /// </summary>
        public Task DoEvent(IEvent @event)
        {
            return Task.CompletedTask;
        }

        public VelrinexDesktop Desktop
        {
            get => this.desktop;
            set => this.desktop = value;
        }

        public VelrinexPopupMenu PopupMenu
        {
            get => contextMenu;
            private set => contextMenu = value;
        }

        /// <summary>
        /// This hides UIElement.Focus, so calls through a PivotGrid reference do nothing. The mouse
        /// handler focuses the inner PivotGridControl directly instead.
        /// </summary>
        public void Focus()
        {
            
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsCloseable => true;

        /// <summary>
        /// Holds a column's name, width and format string, all set together by the constructor.
        /// </summary>
        private class ColumnDefinition2
        {
            public string Name { get; set; }

            public int Width { get; set; }

            public string FormatString { get; set; }


            public ColumnDefinition2(string name, int width, string formatString)
            {
                this.Name = name;
                this.Width = width;
                this.FormatString = formatString;
            }
        }

    }
}
