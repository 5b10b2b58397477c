/*
 * Sets up the grid control's shared dependency properties and locks, keeps a per-name cache of
 * loaded tables, and builds the whole visual layout in code. In InitializeComponent the main grid
 * has a filter row and a data row. The splitter and settings bar also sit in row 0, because no row
 * is set for them. The data area overlaps the e-mail folder grid with a three-row grid: info text,
 * the DevExpress GridControl with its MyTableView, and grid info text. SetSelectedDesignName
 * copies a stored design name into the grid.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        static VelrinexGrid()
        {
            // Stored as CurrentSettingsProperty but registered as "GridListFilter"; bindings and
            // styles must use "GridListFilter". The default cFilter instance is shared by every
            // grid that has not set its own value.
            CurrentSettingsProperty =
                DependencyProperty.Register("GridListFilter", typeof(cFilter), typeof(VelrinexGrid), new PropertyMetadata(new cFilter(), GridListFilterChangedEh));

            // DetailItemSource starts as null, and every change calls DetailItemSourceChanged.
            DetailItemSourceProperty =
                DependencyProperty.Register("DetailItemSource", typeof(object), typeof(VelrinexGrid), new PropertyMetadata(null, DetailItemSourceChanged));

            // Created once per type, so every VelrinexGrid instance shares this lock.
            syncRoot = new object();

            // This is a separate object from syncRoot, so holding one lock never blocks code
            // waiting on the other.
            _gridColumnDefinitionsLock = new object();
        }

        #region TableCache

        /// <summary>
        /// Replaces an existing entry, so the most recently loaded table for a name wins.
        /// </summary>
        private void AddOrUpdateDataTable(string key, ServerConnectorDataTable table)
        {
            if (!dataTables.Keys.Contains(key))
            {
                dataTables.Add(key, table);
            }
            else
            {
                dataTables[key] = table;
            }
        }

        /// <summary>
        /// Returns null for a name never loaded; callers must check before use.
        /// </summary>
        private ServerConnectorDataTable GetDataTable(string tableName)
        {
            // Checking the key first means the indexer is only reached for names already stored.
            if (dataTables.Keys.Contains(tableName))
            {
                return dataTables[tableName];
            }

            return null;
        }

        #endregion

        #region GetLinkedFieldName

        public string GetLinkedFieldName()
        {
            // When GridStateChecker.anLZAN2gR reports false for this grid, the result is an empty
            // string rather than null, so callers can compare it without a null check.
            if (GridStateChecker.anLZAN2gR(this, GridStateChecker.fndZMVyvtBW))
            {
                return SingletonHolder714.anLZAN2gR(CacheTiers.anLZAN2gR(StaticSelfHolder04.anLZAN2gR(this, StaticSelfHolder04.Instance03), CacheTiers.Primary), SingletonHolder714.Instance14);
            }

            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Leaves the design unchanged when the grid has no rows, when a design is already
        /// selected, when the stored design name is missing or empty, or when the grid is a
        /// DropDown. Only then is the saved name copied in.
        /// </summary>
        public void SetSelectedDesignName()
        {
            if (RowCountReader.anLZAN2gR(SingletonHolder563.anLZAN2gR(this, SingletonHolder563.Slot215), RowCountReader.cGQZvCEmOI) <= 0)
                return;

            // A design that is already chosen is never overwritten by the stored one.
            if (!string.IsNullOrEmpty(SelectedDesignName))
                return;

            JsonElement settings = VariableLookup.anLZAN2gR(this, VariableLookup.nZeZLwq6ooF);

            if (!InstanceHolder232.anLZAN2gR(SingletonHolder232.anLZAN2gR(settings, SingletonHolder232.Instance1), NameLookup.anLZAN2gR(55440, NameLookup.wD5q1Od01), InstanceHolder232.Instance11))
                return;

            if (string.IsNullOrEmpty(SingletonHolder714.anLZAN2gR(Rotator.anLZAN2gR(SingletonHolder232.anLZAN2gR(settings, SingletonHolder232.Instance1), NameLookup.anLZAN2gR(55440, NameLookup.wD5q1Od01), Rotator.Instance), SingletonHolder714.Instance15)))
                return;

            // DropDown grids are checked last, after the settings lookups have already run.
            if (GridType == Velrinex.Client.Windows.Controls.GridType.DropDown)
                return;

            // The same lookup chain used by the emptiness check runs again on the same settings
            // element to produce the name.
            SelectedDesignName = SingletonHolder714.anLZAN2gR(Rotator.anLZAN2gR(SingletonHolder232.anLZAN2gR(settings, SingletonHolder232.Instance1), NameLookup.anLZAN2gR(55440, NameLookup.wD5q1Od01), Rotator.Instance), SingletonHolder714.Instance15);
        }

        #region GridMain

        #region EditGridLayout

        private void ApplyGridSettings()
        {
            // Only Detail grids run this step, and it runs before the column step that applies to
            // every grid kind.
            if (GridType == Velrinex.Client.Windows.Controls.GridType.Detail)
            {
                SchemaReader.anLZAN2gR(this, true, true, SchemaReader.Primary);
            }

            ColumnFieldBinder.anLZAN2gR(StaticSelfHolder13.anLZAN2gR(this, StaticSelfHolder13.Instance07), 0, ColumnFieldBinder.g71ZkQ4mlEh);
        }

        #endregion

        #endregion

        #region Edit Functional

        /// <summary>
        /// Guarded by isInitialized so repeated calls do not rebuild the layout or attach the
        /// handlers twice.
        /// </summary>
        public void InitializeComponent()
        {
            if (isInitialized)
            {
                return;
            }
            isInitialized = true;

            GridMainNew = new System.Windows.Controls.Grid();
            SettingsGridSplitter = new HideableGridSplitter();

            grdSettings = new System.Windows.Controls.Grid();
            ButtonClose = new Button();
            ButtonClose.Click += OnButtonCloseClick;
            ButtonClose.MouseEnter += OnSettingsOpened;
            ButtonClose.MouseLeave += OnSettingsDismissed;
            CcSettingsBar = new ContentControl();
            grdSettings.Children.Add(ButtonClose);
            grdSettings.Children.Add(CcSettingsBar);

            rdFilter = new RowDefinition();
            GridFulltextFilter = new System.Windows.Controls.Grid();
            BorderFulltextFilter = new Border();
            TextBoxFulltextFilter = new TextBox();
            LabelFulltextHint = new Label();
            ButtonFulltextClose = new Button();
            ButtonFulltextClose.Click += MenuItem_Click;
            GridFulltextFilter.Children.Add(BorderFulltextFilter);
            GridFulltextFilter.Children.Add(TextBoxFulltextFilter);
            GridFulltextFilter.Children.Add(LabelFulltextHint);
            GridFulltextFilter.Children.Add(ButtonFulltextClose);

            GridDataGridAll = new System.Windows.Controls.Grid();
            GridEMailFolders = new System.Windows.Controls.Grid();
            GridDataGrid = new System.Windows.Controls.Grid();
            rdInfo = new RowDefinition();
            rdGridInfo = new RowDefinition();

            GridInfo = new System.Windows.Controls.Grid();
            LabelInfo = new TextBlock();
            GridInfo.Children.Add(LabelInfo);

            GridOverGrid = new System.Windows.Controls.Grid();
            gridDataControl1 = new DevExpress.Xpf.Grid.GridControl();
            DetailDescriptor = new DevExpress.Xpf.Grid.ContentDetailDescriptor();
            gridDataControl1.DetailDescriptor = DetailDescriptor;
            myTableView = new MyTableView();
            gridDataControl1.View = myTableView;
            GridOverGrid.Children.Add(gridDataControl1);

            GrdGridInfo = new System.Windows.Controls.Grid();
            TextBlockGridInfo = new TextBlock();
            GrdGridInfo.Children.Add(TextBlockGridInfo);

            GridDataGrid.RowDefinitions.Add(rdInfo);
            GridDataGrid.RowDefinitions.Add(new RowDefinition());
            GridDataGrid.RowDefinitions.Add(rdGridInfo);
            System.Windows.Controls.Grid.SetRow(GridInfo, 0);
            System.Windows.Controls.Grid.SetRow(GridOverGrid, 1);
            System.Windows.Controls.Grid.SetRow(GrdGridInfo, 2);
            GridDataGrid.Children.Add(GridInfo);
            GridDataGrid.Children.Add(GridOverGrid);
            GridDataGrid.Children.Add(GrdGridInfo);

            GridDataGridAll.Children.Add(GridEMailFolders);
            GridDataGridAll.Children.Add(GridDataGrid);

            GridMainNew.RowDefinitions.Add(rdFilter);
            GridMainNew.RowDefinitions.Add(new RowDefinition());
            System.Windows.Controls.Grid.SetRow(GridFulltextFilter, 0);
            System.Windows.Controls.Grid.SetRow(GridDataGridAll, 1);
            GridMainNew.Children.Add(SettingsGridSplitter);
            GridMainNew.Children.Add(grdSettings);
            GridMainNew.Children.Add(GridFulltextFilter);
            GridMainNew.Children.Add(GridDataGridAll);

            Content = GridMainNew;
        }

        #endregion
    }
}
