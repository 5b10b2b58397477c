using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.ServerConnector;
using System.Collections;
using Velrinex.Client.Common.Utils;
using System.Windows.Threading;
using Velrinex.Client.Common.IO;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for Grid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, Common.ServerConnector.IDatabaseObjectContainer, Velrinex.Forms.IDesktop, IDesktopUserControlWithSettings, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, DefaultControls.ITransversableElement, DefaultControls.IFocusableElement, Classes.IReportUIGrid
    {
        public string DesignTypeName
        {
            get
            {
                // "Grid" is the starting value, so a kind not listed below is also named "Grid".
                // Selection and MultiSelection share the name "Selection".
                string value = "Grid";
                switch (this.GridType)
                {
			        case GridType.Report:
			                value = "Grid";
			                break;
			        case GridType.Detail:
			                // Detail borrows the design type name from ReportDesignBaseEditor and
			                // appends ".Detail", so that editor must be set before this getter is
			                // read on a Detail grid.
			                value = this.ReportDesignBaseEditor.getDesignTypeName() + ".Detail";
			                break;
			        case GridType.DropDown:
			                value = "Dropdown";
			                break;
			        case GridType.Selection:
			                value = "Selection";
			            break;
			        case GridType.MultiSelection:
			                value = "Selection";
			            break;
			        case GridType.BI:
			                value = "Grid";
			                break;
                }
                return value;
            }
        }

        public IList<ColumnBase> VisibleColumns
        {
            get
            {
                // When TreeListView is not a TreeListView, the columns of TableView are copied
                // into a new list. The result is null if neither view matches, so callers must
                // check for null.
                var treeListView = this.TreeListView;
                if (treeListView == null)
                {
                    var tableView = this.TableView as TableView;
                    return tableView?.VisibleColumns.Cast<ColumnBase>().ToList();
                }
                    
                return treeListView.VisibleColumns;
            }
        }

        #region IReportUIGrid
        public System.Windows.Media.FontFamily GridTableFontFamily
        {
            get { return this.TableView.GetValue(TextElement.FontFamilyProperty) as System.Windows.Media.FontFamily; }
            // Font and colour properties live on TableView as TextElement attached values, so
            // every cell under the view inherits them unless a cell sets its own value.
            set { this.TableView.SetValue(TextElement.FontFamilyProperty, value); }
        }


        public System.Windows.FontWeight GridTableFontWeight
        {
            get { return (System.Windows.FontWeight)this.TableView.GetValue(TextElement.FontWeightProperty); }
            set { this.TableView.SetValue(TextElement.FontWeightProperty, value); }
        }

        public System.Windows.FontStyle GridTableFontStyle
        {
            get { return (System.Windows.FontStyle)this.TableView.GetValue(TextElement.FontStyleProperty); }
            set { this.TableView.SetValue(TextElement.FontStyleProperty, value); }
        }

        public double GridTableFontSize
        {
            get { return Convert.ToDouble(this.TableView.GetValue(TextElement.FontSizeProperty)); }
            set { this.TableView.SetValue(TextElement.FontSizeProperty, value); }
        }


        public System.Windows.Media.Brush GridTableForeground
        {
            get { return (System.Windows.Media.Brush)this.TableView.GetValue(TextElement.ForegroundProperty); }
            set { this.TableView.SetValue(TextElement.ForegroundProperty, value); }
        }

        public System.Windows.Media.Brush GridTableBackground
        {
            get { return (System.Windows.Media.Brush)this.TableView.GetValue(TextElement.BackgroundProperty); }
            set { this.TableView.SetValue(TextElement.BackgroundProperty, value); }
        }
        #endregion

        private bool editMode;
        private bool EditMode { get { return editMode; } }
        async Task SetEditMode(bool value)
        {
            editMode = value;
            // The brush is set through the application dispatcher because dependency properties
            // may only be changed on the UI thread. Invoke blocks the worker until the UI thread
            // has applied the brush. LightGray marks edit mode; null clears the local value so the
            // inherited background shows again.
            await Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.SetValue(BackgroundProperty, (value == true ? System.Windows.Media.Brushes.LightGray : null));
                }));
            });
        }

        #region Dependency Property GridListFilter
        public cFilter GridListFilter
        {
            // The filter is stored in CurrentSettingsProperty, so reading or writing
            // GridListFilter reads or writes that same dependency property.
            get { return (cFilter)GetValue(CurrentSettingsProperty); }
            set { SetValue(CurrentSettingsProperty, value); }
        }
        #endregion


        #region FullTextSearch

        public bool FullTextSearchShow
        {
            get { return isSorting; }
            // The backing field and the bar's visibility are changed together, so
            // FullTextSearchShow always matches what is shown.
            set
            {
                isSorting = value;
                GridFulltextFilter.Visibility = isSorting ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Closing the bar also clears its text, so a hidden bar keeps no filter text behind.
            this.FullTextSearchShow = false;
            this.TextBoxFulltextFilter.Text = string.Empty;
        }
        #endregion

        public DevExpress.Xpf.Grid.GridControl Grid
        {
            get
            {
                return this.gridDataControl1;
            }
        }


        /// <summary>
        /// Dies hat bestimmenden Einfluss auf den Aufbau, die Art, die Laufzeit, fuer welche Masken/Controler das Grid verwendet werden kann uvm.
        /// </summary>
        public GridType GridType
        {
	        get
	        {
		        return this.currentGridType;
	        }
	        set
	        {
		        // The stored value is set before the branch so that DesignTypeName and any other
		        // reader already see the new kind.
		        this.currentGridType = value;

		        if (this.currentGridType == GridType.Detail)
		        {
			        this.gridDataControl1.BorderThickness = new Thickness(1);
			        // In the Detail branch the border and overlay background are set and then
			        // overwritten straight away, so the visible result is a borderless grid with a
			        // transparent overlay and a hidden full-text bar. Only Detail changes the
			        // layout here; setting any other kind leaves the previous layout as it is.
			        this.GridOverGrid.Background = (Brush) new BrushConverter().ConvertFrom("#FFFFF392");
			        this.gridDataControl1.BorderThickness = new Thickness(0);
			        this.GridOverGrid.Background = Brushes.Transparent;
			        this.GridFulltextFilter.Visibility = Visibility.Collapsed;
		        }
	        }
        }

        #region IGRID-Implements

        /// <summary>
        /// Das ConnectorDataTable mit den Wärden, die für die Auswahl an Reports angezeigt werden.
        /// </summary>
        public ServerConnectorDataTable ReportTileConnectorDataTable
        {
            set { this.detailDataTable = value; }
            get { return this.detailDataTable; }
        }

        /// <summary>
        /// Als boolean ist einstellbar, ob ein Grid als DropDownGrid dient- oder nicht.
        /// </summary>
        public bool ForDropDownGrid
        {
            // This flag is kept in isDetailLoaded. Anything that reads that field sees the
            // dropdown setting.
            set { this.isDetailLoaded = value; }
            get { return this.isDetailLoaded; }
        }

        /// <summary>
        /// Das ConnectorDataTable mit den Wärden, die für eine Detailansicht.
        /// </summary>
        public ServerConnectorDataTable DetailViewDataTable
        {
            set 
            {
                this.itemSourceTable = value;
            }
            get { return this.itemSourceTable; }
        }
        
        /// <summary>
        /// Muss das Grid nach einem ConnectorCall refreshed werden, dann diese Eigenschaft auf Nein setzten.
        /// </summary>
        public bool DoNotRefresh
        {
            // The refresh flag is kept in isItemSourceLoaded and shares that field.
            set { this.isItemSourceLoaded = value; }
            get { return this.isItemSourceLoaded; }
        }

        
        /// <summary>
        /// Immer dann wenn in der Oberflächensketch unten am Grid der CheckBox angeklickt ist.
        /// </summary>
        public bool InsertNewRow
        {
            // InsertNewRow is kept in isGroupExpanded.
            set { this.isGroupExpanded = value; }
            get { return this.isGroupExpanded; }
        }	
        #endregion

        #region ITransversableElement
	    /// <summary>
	    /// Wird von der Masken-Ebene vorinisialisiert, in Folge dessen wird zu dieser Navigiert wenn die Hoch-Taste gedrückt wird.
	    /// </summary>
	    public DefaultControls.IFocusableElement PreviousControl
	    {
		    get { return this.previousFocusableElement; }
		    set { 	    this.previousFocusableElement = value; }
	    }				

        /// <summary>
        /// Wird von der Masken-Ebene vorinisialisiert, in Folge dessen wird zu dieser Navigiert wenn die Runter-Taste gedrückt wird.
        /// </summary>
        public DefaultControls.IFocusableElement NextControl
        {
            // The next control is kept in focusedElement.
            get { return this.focusedElement; }
            set { this.focusedElement = value; }
        }
        #endregion

        #region IFocusableElement
        /// <summary>
        /// Für das hin-und-her-darüber Navigieren mit dem Keyboard, ist bei DropFocusTargets natürlich true,
        /// bei Labels etc eben false.
        /// </summary>
        public bool TabStop
        {
            // This forwards to the control's own IsTabStop, so keyboard focus and this interface
            // agree.
            get { return this.IsTabStop; }
            set { this.IsTabStop = value; }
        }
        #endregion

        /// <summary>
        /// Dieser Konstruktor gibt es nur, für die Anzeige dieses Programmelementes im Designer. Ansonsten wird immer der 
        /// überladene Konstruktor genutzt.
        /// </summary>
        public VelrinexGrid()
            : this(null)
        {
        }

        /// <summary>
        /// The highest number in the column fieldName of the records held, or null when none has
        /// a value (the detail view numbers a new record from it).
        /// </summary>
        public object GetMaxValue(string fieldName)
        {
            long? max = null;
            if (ConnectorDataTable == null)
                return null;
            foreach (object value in ConnectorDataTable.Column(fieldName))
            {
                if (value == null || value == DBNull.Value)
                    continue;
                long number = Convert.ToInt64(value);
                if (max == null || number > max)
                    max = number;
            }
            return max;
        }

        /// <summary>
        /// Called by the detail view after it saved its record: a new record (newRecord) is only
        /// listed after the list is read again.
        /// </summary>
        public void AfterDetailSaved(bool newRecord)
        {
            if (newRecord)
                _ = StartReloadHandlingAsync(true);
        }

        /// <summary>
        /// The grid's current sort as an order, for the print manager: each sort entry that
        /// MatchesSortField accepts, in the grid's order; an empty order without a grid.
        /// </summary>
        public cOrderBy GetActiveGridOrderBy()
        {
            cOrderBy orderBy = new cOrderBy();
            if (Grid == null)
                return orderBy;
            foreach (var entry in Grid.SortInfo.Where(MatchesSortField))
                orderBy.OrderByFields.Add(new cOrderByField(entry.FieldName, entry.SortOrder == System.ComponentModel.ListSortDirection.Ascending));
            return orderBy;
        }

        /// <summary>
        /// Leaves the grid without a focused row (the invalid row handle), so that the next
        /// move starts from the first row.
        /// </summary>
        public void ClearFocusedRow()
        {
            gridDataControl1.View.FocusedRowHandle = DataControlBase.InvalidRowHandle;
        }

        /// <summary>
        /// Puts the focus back on the first row, where a freshly loaded grid has it.
        /// </summary>
        public void ResetFocus()
        {
            gridDataControl1.View.FocusedRowHandle = 0;
        }

        /// <summary>
        /// The editor of the grid's report designs: a grid's designs are of the type "Grid".
        /// </summary>
        private GridDesignEditor ReportDesignBaseEditor => new GridDesignEditor();

        private class GridDesignEditor
        {
            public string getDesignTypeName()
            {
                return "Grid";
            }
        }

        /// <summary>
        /// The data table of the record whose child records the grid shows (set by the detail view
        /// that holds the grid as a child list); null for a grid of its own.
        /// </summary>
        public ServerConnectorDataTable MasterDataset { get; set; }

        /// <summary>
        /// The field that ties the rows of an embedded child list to their parent record (the
        /// hierarchical object manager sets it): rows added here cannot set it themselves.
        /// </summary>
        public string NonInsertableFieldName { get; set; }

        /// <summary>
        /// The parent's value that <see cref="NonInsertableFieldName"/> keeps.
        /// </summary>
        public string NonInsertableFieldValue { get; set; }
    }
}
