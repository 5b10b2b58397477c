// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): a WPF
// control that keeps its fields; it lays out and draws no cells.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.PivotGrid
{
    public class PivotGridControl : Control
    {
        /// <summary>How the grid is laid out on printed pages.</summary>
        public DevExpress.Xpf.PivotGrid.Printing.PrintLayoutMode PrintLayoutMode { get; set; }

        /// <summary>Whether the filter area's headers are printed.</summary>
        public bool PrintFilterHeaders { get; set; } = true;

        /// <summary>Whether the data area's headers are printed.</summary>
        public bool PrintDataHeaders { get; set; } = true;

        public PivotGridControl()
        {
            Fields.CollectionChanged += (sender, e) =>
            {
                foreach (PivotGridField field in e.NewItems ?? new PivotGridField[0])
                {
                    field.Owner = this;
                }
            };
        }

        public event EventHandler<PivotFieldAreaChangingEventArgs> FieldAreaChanging;

        /// <summary>Raised after a field has moved to another area.</summary>
        public event PivotFieldEventHandler FieldAreaChanged;

        /// <summary>Raised after the unbound expression of a field has changed.</summary>
        public event PivotFieldEventHandler FieldUnboundExpressionChanged;

        /// <summary>Raised before a context menu opens; the stand-in opens no menus and never raises it.</summary>
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        /// <summary>The format rules of the grid's cells, in their order.</summary>
        public FormatConditionCollection FormatConditions { get; } = new FormatConditionCollection();

        /// <summary>The items added to a field header's context menu.</summary>
        public BarManagerActionCollection FieldHeaderMenuCustomizations { get; } = new BarManagerActionCollection();

        public GrandTotalsPosition GrandTotalsPosition { get; set; }

        public bool ShowDataHeaders { get; set; } = true;

        public bool ShowColumnHeaders { get; set; } = true;

        public bool ShowRowHeaders { get; set; } = true;

        public bool UseDrillDownMode { get; set; }

        public bool UseAsynchronousDataLoading { get; set; }

        public SearchFilterLocation SearchFilterLocation { get; set; }

        public FieldSortOrder FieldValueSortOrder { get; set; }

        public FieldSortMode FieldValueSortMode { get; set; }

        /// <summary>The tool tip shown over the cells; kept, the stand-in shows none.</summary>
        public CellToolTipController ToolTipController { get; set; }

        // The option sets of the grid, kept as given (the XAML binds them); the stand-in reads none of them.

        public static readonly DependencyProperty OptionsFilterPopupProperty =
            DependencyProperty.Register(nameof(OptionsFilterPopup), typeof(object), typeof(PivotGridControl));

        public object OptionsFilterPopup
        {
            get => GetValue(OptionsFilterPopupProperty);
            set => SetValue(OptionsFilterPopupProperty, value);
        }

        public static readonly DependencyProperty OptionsBehaviorProperty =
            DependencyProperty.Register(nameof(OptionsBehavior), typeof(object), typeof(PivotGridControl));

        public object OptionsBehavior
        {
            get => GetValue(OptionsBehaviorProperty);
            set => SetValue(OptionsBehaviorProperty, value);
        }

        public static readonly DependencyProperty OptionsLayoutProperty =
            DependencyProperty.Register(nameof(OptionsLayout), typeof(object), typeof(PivotGridControl));

        public object OptionsLayout
        {
            get => GetValue(OptionsLayoutProperty);
            set => SetValue(OptionsLayoutProperty, value);
        }

        public static readonly DependencyProperty OptionsCustomizationProperty =
            DependencyProperty.Register(nameof(OptionsCustomization), typeof(object), typeof(PivotGridControl));

        public object OptionsCustomization
        {
            get => GetValue(OptionsCustomizationProperty);
            set => SetValue(OptionsCustomizationProperty, value);
        }

        public static readonly DependencyProperty OptionsMenuProperty =
            DependencyProperty.Register(nameof(OptionsMenu), typeof(object), typeof(PivotGridControl));

        public object OptionsMenu
        {
            get => GetValue(OptionsMenuProperty);
            set => SetValue(OptionsMenuProperty, value);
        }

        public static readonly DependencyProperty OptionsChartDataSourceProperty =
            DependencyProperty.Register(nameof(OptionsChartDataSource), typeof(object), typeof(PivotGridControl));

        public object OptionsChartDataSource
        {
            get => GetValue(OptionsChartDataSourceProperty);
            set => SetValue(OptionsChartDataSourceProperty, value);
        }

        public static readonly DependencyProperty OptionsViewProperty =
            DependencyProperty.Register(nameof(OptionsView), typeof(object), typeof(PivotGridControl));

        public object OptionsView
        {
            get => GetValue(OptionsViewProperty);
            set => SetValue(OptionsViewProperty, value);
        }

        public static readonly DependencyProperty OptionsPagerProperty =
            DependencyProperty.Register(nameof(OptionsPager), typeof(object), typeof(PivotGridControl));

        public object OptionsPager
        {
            get => GetValue(OptionsPagerProperty);
            set => SetValue(OptionsPagerProperty, value);
        }

        public static readonly DependencyProperty OptionsPrintProperty =
            DependencyProperty.Register(nameof(OptionsPrint), typeof(object), typeof(PivotGridControl));

        public object OptionsPrint
        {
            get => GetValue(OptionsPrintProperty);
            set => SetValue(OptionsPrintProperty, value);
        }

        public static readonly DependencyProperty OptionsOLAPConnectionProperty =
            DependencyProperty.Register(nameof(OptionsOLAPConnection), typeof(object), typeof(PivotGridControl));

        public object OptionsOLAPConnection
        {
            get => GetValue(OptionsOLAPConnectionProperty);
            set => SetValue(OptionsOLAPConnectionProperty, value);
        }

        public static readonly DependencyProperty OptionsOLAPProperty =
            DependencyProperty.Register(nameof(OptionsOLAP), typeof(object), typeof(PivotGridControl));

        public object OptionsOLAP
        {
            get => GetValue(OptionsOLAPProperty);
            set => SetValue(OptionsOLAPProperty, value);
        }

        public static readonly DependencyProperty OptionsDataProperty =
            DependencyProperty.Register(nameof(OptionsData), typeof(object), typeof(PivotGridControl));

        public object OptionsData
        {
            get => GetValue(OptionsDataProperty);
            set => SetValue(OptionsDataProperty, value);
        }

        public static readonly DependencyProperty OptionsDataFieldProperty =
            DependencyProperty.Register(nameof(OptionsDataField), typeof(object), typeof(PivotGridControl));

        public object OptionsDataField
        {
            get => GetValue(OptionsDataFieldProperty);
            set => SetValue(OptionsDataFieldProperty, value);
        }

        public static readonly DependencyProperty OptionsOLAPDrillDownProperty =
            DependencyProperty.Register(nameof(OptionsOLAPDrillDown), typeof(object), typeof(PivotGridControl));

        public object OptionsOLAPDrillDown
        {
            get => GetValue(OptionsOLAPDrillDownProperty);
            set => SetValue(OptionsOLAPDrillDownProperty, value);
        }

        public ObservableCollection<PivotGridField> Fields { get; } = new ObservableCollection<PivotGridField>();

        private int updateLock;

        /// <summary>The rows the grid sums up; kept, the stand-in computes no cells from them.</summary>
        public object DataSource { get; set; }

        /// <summary>Whether the grid shows its loading panel.</summary>
        public bool ShowLoadingPanel { get; set; }

        /// <summary>True between BeginUpdate and the matching EndUpdate.</summary>
        public bool IsLoading => updateLock > 0;

        /// <summary>Holds back the grid's updates until the matching EndUpdate.</summary>
        public void BeginUpdate()
        {
            updateLock++;
        }

        public void EndUpdate()
        {
            if (updateLock > 0)
            {
                updateLock--;
            }
        }

        /// <summary>A source the layout is taken from; kept, the stand-in reads no layout from it.</summary>
        public object LayoutSource { get; set; }

        /// <summary>The number of the grid's fields that stand in the area.</summary>
        public int GetFieldCountByArea(FieldArea area)
        {
            return Fields.Count(field => field.Area == area);
        }

        /// <summary>The stand-in lays out no cells, so there are no widths to fit.</summary>
        public void BestFit()
        {
        }

        /// <summary>The stand-in keeps no layout: nothing is written to the stream.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
        }

        /// <summary>The stand-in lays out no cells: no file is written.</summary>
        public void ExportToXlsx(string filePath)
        {
        }

        /// <summary>The stand-in lays out no cells: no file is written.</summary>
        public void ExportToPdf(string filePath)
        {
        }

        /// <summary>The stand-in lays out no cells: no file is written.</summary>
        public void ExportToCsv(string filePath)
        {
        }

        /// <summary>The stand-in lays out no cells: no file is written.</summary>
        public void ExportToHtml(string filePath)
        {
        }

        /// <summary>The stand-in computes no cells from DataSource, so there is nothing to compute again.</summary>
        public void RefreshData()
        {
        }

        /// <summary>As RefreshData; the returned task is already complete.</summary>
        public Task ReloadDataAsync()
        {
            RefreshData();
            return Task.CompletedTask;
        }

        /// <summary>The stand-in keeps no layout: the stream is not read.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
        }

        /// <summary>The stand-in shows no dialogs: the field's expression is left as it is.</summary>
        public void ShowUnboundExpressionEditor(PivotGridField field)
        {
        }

        internal void OnFieldUnboundExpressionChanged(PivotGridField field)
        {
            FieldUnboundExpressionChanged?.Invoke(this, new PivotFieldEventArgs(field));
        }

        internal void OnFieldAreaChanged(PivotGridField field)
        {
            FieldAreaChanged?.Invoke(this, new PivotFieldEventArgs(field));
        }

        internal bool OnFieldAreaChanging(PivotGridField field, FieldArea newArea)
        {
            var args = new PivotFieldAreaChangingEventArgs(field, newArea);
            FieldAreaChanging?.Invoke(this, args);
            return args.Allow;
        }
    }
}
