/*
 * Sets up the grid control and exposes its desktop commands. The constructor first gives every
 * field its starting value, then builds the XAML tree, applies the application theme and wires
 * grid, view and text-box events through one event-binding register. After that it hooks
 * DevExpress layout serialization. Those hooks collect format conditions as they are written, keep
 * AlternationCount out of both saving and loading, and make every created collection item a format
 * condition. The remaining members implement the desktop command surface by delegating to
 * ProcessAddNew, DeleteObject, the close handler and a TableView extension.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer, Velrinex.Forms.IDesktop, IDesktopUserControlWithSettings, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Velrinex.Client.Windows.Controls.DefaultControls.ITransversableElement, Velrinex.Client.Windows.Controls.DefaultControls.IFocusableElement, Velrinex.Client.Windows.Controls.Classes.IReportUIGrid
    {
        public VelrinexGrid(VelrinexDesktop desktop)
        {
            // The register must exist before RegisterGridHandlers and RegisterTableViewHandlers
            // run, because every subscription below goes through it.
            eventBindings = new Helpers.EventBindingRegister();

            rtfConverter = new RTFToTextConverter();
            isReadOnly = true;
            defaultFilterName = string.Empty;
            stateContainer = new CustomizationSettings();
            _Attributes = new Dictionary<string, object>();
            isRefreshing = true;
            _FulltextSearchType = string.Empty;
            _IsFullTextFilter = true;
            loadedFilterText = string.Empty;
            isDirty = true;
            isInitializing = true;
            isSelectionChanged = true;
            pageIndex = -1;
            designGuid = Guid.Empty;
            OriginalFiltertext = string.Empty;
            pendingRefreshCount = -1;
            CurrentlySavingGuid = string.Empty;
            supportedGridTypes = new List<GridType> { GridType.Normal, GridType.Selection, GridType.MultiSelection, GridType.Detail };
            isLoadingFilters = true;
            isStartDesktopMenu = true;
            activeSetting = new Velrinex.Client.Common.ServerConnector.ServerConnector.ActiveSetting();
            // BrushConverter.ConvertFromString returns object, so the cast is needed; the brush is
            // parsed once here rather than on each use.
            highlightBrush = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FFFFE0");
            ExpandedMasterKeys = new List<string>();
            dashboardVariables = new List<DashboardVariableWithValueViewModel>();
            dataSet = new DataSet();
            childGrids = new List<VelrinexGrid>();
            lastFilterKey = "LastFilter";
            dataTables = new Dictionary<string, ServerConnectorDataTable>();
            filterVariables = new List<FilterVariableWrapper>();

            // Named XAML elements such as gridDataControl1, GridMainNew and LabelFulltextHint are
            // null until InitializeComponent runs, so every statement below that touches them must
            // follow this call.
            this.InitializeComponent();

            // The theme is set on both the control and the inner grid, so both pick up the
            // application's current theme name.
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName);
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(gridDataControl1, DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName);

            gridDataControl1.ItemsSource = null;

            this.Desktop = desktop;

            // With this control as DataContext, bindings inside GridMainNew resolve against this
            // control's own properties.
            GridMainNew.DataContext = this;

            // This is a static DevExpress setting, so it affects every data view in the process
            // and not only this grid.
            DevExpress.Xpf.Grid.DataViewBase.DisableOptimizedModeVerification = true;

            propertyNotifiers = new List<PropertyChangeNotifier>();

            this.ContextMenu = null;

            // Hidden keeps the element's layout space reserved, unlike Collapsed, while nothing is
            // drawn.
            GridMainNew.Visibility = Visibility.Hidden;

            RegisterGridHandlers();

            // The view is not guaranteed to be a TableView, so the as-cast lets the view-specific
            // settings and handlers be skipped when it is something else.
            TableView tableView = gridDataControl1.View as TableView;
            if (tableView != null)
            {
                tableView.GroupSummaryDisplayMode = GroupSummaryDisplayMode.AlignByColumns;
                // This allows sorting and grouping on unbound columns, which have no field in the
                // data source.
                tableView.AllowSortingAndGroupingByUnboundColumns = DefaultBoolean.True;
                tableView.AllowPerPixelScrolling = true;

                RegisterTableViewHandlers(tableView);
            }

            // Each format condition the serializer asks about is routed to
            // ShouldSerializeFormatConditions. Each created collection item is routed to
            // OnCreateCollectionItem.
            DevExpress.Xpf.Core.Serialization.DXSerializer.AddShouldSerializeCollectionItemHandler(tableView, ShouldSerializeFormatConditions);
            DevExpress.Xpf.Core.Serialization.DXSerializer.AddCreateCollectionItemHandler(tableView, OnCreateCollectionItem);

            // The serialization events are routed events, so they are attached on the grid with
            // AddHandler instead of through the event register.
            this.gridDataControl1.AddHandler(DevExpress.Xpf.Core.Serialization.DXSerializer.DeserializePropertyEvent, new DevExpress.Xpf.Core.Serialization.XtraPropertyInfoEventHandler(this.OnDeserializeProperty));
            this.gridDataControl1.AddHandler(DevExpress.Xpf.Core.Serialization.DXSerializer.AllowPropertyEvent, new DevExpress.Xpf.Core.Serialization.AllowPropertyEventHandler(this.AllowSerializedProperty));

            LabelFulltextHint.Content = Basics.Texts.Texts.GetText(Basics.Texts.EnumTexts.typehelp);

            // Removing underscores strips the access-key marker from the localized text. For
            // example, a text like "_Close" becomes "Close". The comparison is ordinal, so it does
            // not depend on the culture.
            ButtonFulltextClose.Content = Basics.Texts.Texts.GetText(Basics.Texts.EnumTexts.ButtonClose).Replace("_", string.Empty, StringComparison.Ordinal);
        }

        /// <summary>
        /// Subscribes the view's editing events by name through the register; nameof keeps each
        /// name in step with the TableView event it refers to.
        /// </summary>
        private void RegisterTableViewHandlers(DevExpress.Xpf.Grid.TableView view)
        {
            eventBindings.AddHandler<DevExpress.Xpf.Grid.GridRowValidationEventArgs>(view, nameof(TableView.ValidateRow), TableView_ValidateRow);
            eventBindings.AddHandler<DevExpress.Xpf.Grid.RowEventArgs>(view, nameof(TableView.CancelRowEdit), TableView_RowCanceled);
            eventBindings.AddHandler<DevExpress.Xpf.Grid.InitNewRowEventArgs>(view, nameof(TableView.InitNewRow), TableView_InitNewRow);
            eventBindings.AddHandler<DevExpress.Xpf.Grid.CellValueChangedEventArgs>(view, nameof(TableView.CellValueChanged), TableView_CellValueChanged);
            eventBindings.AddHandler<System.Windows.Input.MouseButtonEventArgs>(view, nameof(TableView.MouseDown), HandleCheckEditMouseDown);
            eventBindings.AddHandler<DevExpress.Xpf.Grid.ShowingEditorEventArgs>(view, nameof(TableView.ShowingEditor), TableViewCastedOnShowingEditor);
        }
        /// <summary>
        /// Wires control-level, grid, view and child-element events; Loaded is subscribed on both
        /// this control and GridMainNew, each with its own handler.
        /// </summary>
        private void RegisterGridHandlers()
        {
            eventBindings.AddHandler<RoutedEventArgs>(this, nameof(Loaded), OnFirstLoaded);
            // The pattern match attaches the collection handler only when the current ItemsSource
            // raises collection changes; a null source fails the test and nothing is attached.
            if (gridDataControl1.ItemsSource is System.Collections.Specialized.INotifyCollectionChanged itemsSource)
                eventBindings.AddHandler<System.Collections.Specialized.NotifyCollectionChangedEventArgs>(itemsSource, nameof(System.Collections.Specialized.INotifyCollectionChanged.CollectionChanged), OnItemsCollectionChanged);
            eventBindings.AddHandler<RoutedEventArgs>(GridMainNew, nameof(Loaded), OnGridLoaded);
            eventBindings.AddHandler<KeyEventArgs>(this, nameof(PreviewKeyDown), Grid_PreviewKeyDown);
            eventBindings.AddHandler<DevExpress.Xpf.Grid.GridMenuEventArgs>(this.gridDataControl1.View, nameof(TableView.GridMenu), OnGridMenuShowing);
            eventBindings.AddHandler<DevExpress.Xpf.Grid.GridSelectionChangedEventArgs>(gridDataControl1, nameof(GridControl.SelectionChanged), Grid_SelectionChanged);

            eventBindings.AddHandler<KeyEventArgs>(this.gridDataControl1.View, nameof(TableView.PreviewKeyDown), GridTableViewOnPreviewKeyDown);
            eventBindings.AddHandler<MouseButtonEventArgs>(this.gridDataControl1.View, nameof(TableView.MouseDoubleClick), View_MouseDoubleClick);
            eventBindings.AddHandler<MouseButtonEventArgs>(this.gridDataControl1.View, nameof(TableView.MouseRightButtonUp), View_MouseRightButtonUp);

            eventBindings.AddHandler<RoutedEventArgs>(GridMainNew, nameof(GotFocus), Grid_GotFocus);


            eventBindings.AddHandler<RoutedEventArgs>(GridMainNew, nameof(LostFocus), Grid_LostFocus);

            eventBindings.AddHandler<MouseButtonEventArgs>(GridMainNew, nameof(MouseDown), Grid_MouseDown);
            eventBindings.AddHandler<MouseButtonEventArgs>(this.LabelInfo, nameof(MouseDown), LabelInfo_MouseDown);

            eventBindings.AddHandler<System.Windows.Controls.TextChangedEventArgs>(this.TextBoxFulltextFilter, nameof(TextBox.TextChanged), OnFulltextFilterChanged);

        }
        /// <summary>
        /// Records each format condition the serializer visits into formatConditions and leaves the
        /// serialize decision itself unchanged. Items that are not FormatConditionBase are ignored.
        /// </summary>
        private void ShouldSerializeFormatConditions(object sender, DevExpress.Xpf.Core.Serialization.XtraShouldSerailizeCollectionItemEventArgs ne)
        {
            if (ne.Item is not FormatConditionBase b)
            {
                return;
            }

            // The list is created on the first call. Later calls append to it, and nothing in this
            // method removes entries.
            if (formatConditions == null)
            {
                formatConditions = new List<FormatConditionBase>();
            }

            formatConditions.Add(b);
        }

        private void AllowSerializedProperty(object? sender, DevExpress.Xpf.Core.Serialization.AllowPropertyEventArgs e)
        {
            // Only AlternationCount is blocked from being saved. For example, a property named
            // "AlternationCount" gives false, while any other name, or a missing
            // DependencyProperty (null compared to the string), gives true.
            e.Allow = e.DependencyProperty?.Name != "AlternationCount";
        }
        private void OnDeserializeProperty(object? sender, DevExpress.Xpf.Core.Serialization.XtraPropertyInfoEventArgs e)
        {
            // Marking AlternationCount as handled stops the serializer from applying a stored
            // value on load, mirroring the save-side filter above.
            e.Handled = e.DependencyProperty?.Name == "AlternationCount";
        }
        /// <summary>
        /// Ensures deserialization always receives a format condition. An existing
        /// FormatConditionBase is kept as is, and anything else, including null, is replaced by a
        /// new FormatCondition.
        /// </summary>
        private void OnCreateCollectionItem(object sender, DevExpress.Xpf.Core.Serialization.XtraCreateCollectionItemEventArgs e)
        {
            FormatConditionBase item;

            if (e.Item is not FormatConditionBase b)
            {
                item = new FormatCondition();
            }
            else
            {
                item = b;
            }

            e.Item = item;
        }

        /// <summary>
        /// Delegates to ProcessAddNew and returns its result.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> AddNew()
        {
            return await this.ProcessAddNew();
        }
        public bool CanAddNew => true;
        public bool CanDelete => true;

        /// <summary>
        /// Editing is restricted only on the desktop named "Admin", where it depends on the current
        /// user group's SuperAdmin flag; every other desktop allows editing.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                if (this.Desktop.Name == "Admin")
                {
                    return this.Desktop.CurrentUserGroup.SuperAdmin;
                }
                return true;
            }
        }

        /// <summary>
        /// Raises closeMeHandler when anything is subscribed. It returns an already completed task
        /// with true whether or not a subscriber handled the close.
        /// </summary>
        public System.Threading.Tasks.Task<bool> Close()
        {
            closeMeHandler?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(true);
        }
        public async Task<bool> Delete()
        {
            return await this.DeleteObject();
        }
        public bool DesignMode => isLoadingData;

        /// <summary>
        /// Editing is toggled through the TableView extension below, which turns AllowEditing off
        /// while design mode is on.
        /// </summary>
        public async Task SetDesignMode(bool value)
        {
            await (gridDataControl1.View as TableView).SetDesignMode(value);
        }
    }

    /// <summary>
    /// Extension methods that let callers treat TableView design mode as an awaitable operation.
    /// </summary>
    internal static class TableViewDesignModeExtensions
    {
        /// <summary>
        /// In design mode the view's cells cannot be edited; the columns are laid out instead.
        /// </summary>
        public static Task SetDesignMode(this TableView view, bool value)
        {
            // The value is inverted, so passing true disables editing and false re-enables it. The
            // completed task is returned so callers can await this like other asynchronous
            // commands.
            view.AllowEditing = !value;
            return Task.CompletedTask;
        }
    }
}
