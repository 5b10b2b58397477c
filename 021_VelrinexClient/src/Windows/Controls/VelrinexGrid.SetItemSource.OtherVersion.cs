/*
 * Binds a connector data table to the grid and loads, saves and applies stored grid designs.
 * SetItemSource rebuilds columns, measure-property columns and summaries, then wraps the table in
 * an ItemsProviderExpander as the items source. It also creates a binding data controller over
 * that source. The design loaders fetch a design through PostLoadDesign or the LoadUserGridSetting
 * service and assign the result to ConnectorDataTable. LoadNamedDesign packs the grid's columns,
 * formulas, summaries, startup order and variables into the request table's Attributes. The
 * IsDisposing event and OnIsDisposing share the contentChangedHandler delegate field.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Wpf;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, IReportUIGrid
    {
        /// <summary>
        /// Works out the filter value for a report reload. If the table's FilterValue converts to
        /// an empty string, or the table has no Filter, that value is returned. Otherwise the value
        /// of the first non-null comparison wins, and the loop returns on its first pass. For
        /// example, comparisons [null, X] give X's ComparisonValue. The plain FilterValue is
        /// returned only when every comparison is null.
        /// </summary>
        private string FindFilterValue()
        {
            string filterValue = Convert.ToString(ConnectorDataTable.FilterValue);

            if (filterValue == string.Empty) return filterValue;
            if (ConnectorDataTable.Filter == null) return filterValue;

            foreach (cFilterComparison comp in ConnectorDataTable.Filter.Comparisons.Where(n => n != null))
            {
                return Convert.ToString(comp.ComparisonValue);
            }

            return filterValue;
        }

        public async Task SetConnectorDataTable(IDataTable dt, bool bSetColumns)
        {
            // Throws whenever the grid already has an items source, so this can only run before
            // any table has been bound.
            if (Grid.ItemsSource != null) throw new Exception("You must set the ConnectorDataTable before you can use the columns!");
            await SetItemSource(dt, bSetColumns);
        }

        /// <summary>
        /// Reloads the report design named by ReportName through the connector from
        /// GetConnectorForReport, and does nothing when there is no connector.
        /// </summary>
        public async Task UpdateReportData()
        {
            string filter = FindFilterValue();

            IServerConnector connector = GetConnectorForReport();
            if (connector == null) return;

            // Design names here are matched with BeginsWith, while GetDefaultDesign keeps the
            // Equal default. An empty ReportName makes LoadNamedDesign return null, which is then
            // assigned to ConnectorDataTable.
            ServerConnectorDataTable dt = await LoadNamedDesign(connector, ReportName, eFieldComparison.BeginsWith);

            // The cached detail grid setting is cleared before the new table is assigned.
            detailGridSetting = null;
            ConnectorDataTable = dt;
        }

        /// <summary>
        /// Merges fields into the current table by matching each entry's key against the Name of
        /// the table's fields. A field with no match is added to LuaFunctions under its own Name. A
        /// match only takes over the incoming ParentField. A null collection is ignored.
        /// </summary>
        private void RegisterFields(cFields fields)
        {
            if (fields == null) return;
            foreach (var field in fields)
            {
                cField f = ConnectorDataTable?.Fields?.FirstOrDefault(n => n.Value.Name == field.Key).Value;
                if (f == null) ConnectorDataTable.LuaFunctions.Add(field.Value.Name, field.Value);
                else f.ParentField = field.Value.ParentField;
            }
        }

        /// <summary>
        /// Rebuilds the grid for a new table. Edit state is reset first. A null table then clears
        /// columns and summaries and stops. Otherwise it builds the design edit columns, a delete
        /// column and a sum summary, and optionally reloads designs limited to the table's fields.
        /// Measure-property columns, column filters and server summaries follow, and the items
        /// source is assigned last.
        /// </summary>
        private async Task SetItemSource(IDataTable dt, bool bSetColumns)
        {
            editings = new List<object>();

            itemSource = null;
            MakeEditable(false);

            // The null case returns before SuppressCheckEditing is touched, so the counter stays
            // balanced.
            if (dt == null)
            {
                Grid.Columns.Clear();
                Summaries.Clear();
                return;
            }

            // Raised for the whole rebuild and lowered in finally, so even the early return below
            // leaves it balanced.
            SuppressCheckEditing++;
            try
            {

                // Edit columns are created only while the list is empty, numbered from 1 in field
                // order. Three fields, for example, get the indexes 1, 2 and 3. The cast throws if
                // a column's ActualEditSettings is not a VelrinexBaseEdit.
                if (DesignEditColumns.Count == 0)
                {
                    int iDesignColumn = 1;
                    foreach (cField field in dt.Fields.Values)
                    {
                        opStyle opStyle = Factory.CreateUnboundField(Grid, field, iDesignColumn++);

                        opStyle.BeginAttributeUpdate();
                        DesignEditColumns.Add(opStyle);

                        VelrinexBaseEdit edit = (VelrinexBaseEdit)opStyle.Attributes.GridColumn.ActualEditSettings;
                        edit.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                    }
                }

                // Columns are cleared and then every stored design column is loaded, because a
                // null filter accepts all of them.
                this.Grid.Columns.Clear();
                this.TryLoadGridDesigns(null);

                // Builds an unbound delete column, 100 wide, with editor buttons shown only for
                // the focused row. It is inserted at index 0, after the design columns were
                // loaded.
                DevExpress.Xpf.Editors.Settings.TextEditSettings deleteEditSettings = new DevExpress.Xpf.Editors.Settings.TextEditSettings();
                DevExpress.Xpf.Grid.GridColumn deleteColumn = new DevExpress.Xpf.Grid.GridColumn();
                deleteColumn.ShowEditorButtons = DefaultBoolean.False;
                deleteColumn.ShowEditorButtonsMode = ShowEditorButtonsMode.ShowForFocusedRow;
                deleteColumn.EditSettings = deleteEditSettings;

                deleteColumn.Header = "Löschen";
                deleteColumn.Width = 100;
                deleteColumn.UnboundType = UnboundColumnType.Decimal;
                deleteColumn.UnboundDataType = typeof(System.String);

                // Adds a sum summary formatted with two decimals, for example 1234.5 shown as
                // 1,234.50.
                AggregateSummaryItem summary = new AggregateSummaryItem();
                summary.SummaryType = SummaryItemType.Sum;
                summary.TextTemplate = "{0}";
                summary.DisplayFormat = "n2";
                this.Summaries.Add(summary);
                this.Grid.Columns.Insert(0, deleteColumn);

                // With bSetColumns set, the columns and summaries just added are discarded again,
                // and automatic column population is turned off.
                if (bSetColumns)
                {

                    this.Grid.AutoPopulateColumns = false;
                    this.Grid.Columns.Clear();
                    this.Summaries.Clear();

                    VelrinexGridViewModel mv = Grid.GetValue(Common.Classes.ViewModelLocator.VelrinexGridViewModelProperty) as VelrinexGridViewModel;
                    if (mv != null) mv.Summary.Clear();

                    // Loads only those design columns whose name equals the Name of a field in
                    // dt.Fields.
                    this.TryLoadGridDesigns(new Func<string, bool>((string column) =>
                    {
                        foreach (cField field in dt.Fields.Values)
                        {
                            if (field.Name == column) return true;
                        }
                        return false;
                    }));

                    if (Grid.Columns["Delete"] != null) Grid.Columns["Delete"].Tag = false;

                    // Builds a semicolon list of Name=1:(100+index), skipping the context button
                    // bar and lookup editor columns. The index is the loop position, so skipped
                    // columns still use up a number. For example, columns A, Bar, B give
                    // "A=1:100;B=1:102".
                    string startupOrder = "";
                    for (int i = 0; i < Grid.Columns.Count; i++)
                    {
                        if (Grid.Columns[i].Name.Contains("VelrinexGridDesignCtxButtonBar") || Grid.Columns[i].Name.Contains("GridCellButton_LookupEditor")) continue;
                        startupOrder += (startupOrder == "" ? "" : ";") + Grid.Columns[i].Name + "=1:" + (100 + i);
                    }

                    // Both properties receive the same order, and LoadNamedDesign prefers
                    // OverwriteStartupOrder when it is set.
                    StartupOrder = OverwriteStartupOrder = startupOrder;
                }


                // Adds one read-only column per measure property result type that carries an
                // MsPropertyAttribute. Types without the attribute are skipped, and each added
                // property name is recorded in columnsWithDimension.
                foreach (Type t in CreateMeasurePropertiesResults)
                {
                    MsPropertyAttribute msa = t.GetCustomAttributes(false).OfType<MsPropertyAttribute>().FirstOrDefault();
                    if (msa == null) continue;
                    columnsWithDimension.Add(msa.PropertyName);

                    opStyle style = new opStyle();
                    style.BeginAttributeUpdate();

                    style.InternalProperties.cResourceCaption = BuildinResources.cResourceManager.GetResource("Velrinex.Client.Windows.Common;component/DefaultIcons.578.png", 16, 16, Environment.SystemDirectory);
                    // DBFieldName is always DIM plus the property name. The column name adds the
                    // DimensionGuid only for opDimensionGuid types, which are also typed as Text.
                    // For PropertyName Width, DBFieldName is DIMWidth and the other names are
                    // Width.
                    style.Attributes.DBFieldName = "DIM" + msa.PropertyName;
                    if (t == typeof(opDimensionGuid))
                    {
                        style.Attributes.FieldType = eFieldType.Text;
                        style.Attributes.DBFieldSort = style.Attributes.FieldName = style.Attributes.Name = "DIM" + msa.PropertyName + msa.DimensionGuid;
                    }
                    else style.Attributes.DBFieldSort = style.Attributes.FieldName = style.Attributes.Name = msa.PropertyName;
                    // The order index is the type's position in CreateMeasurePropertiesResults.
                    // IndexOf returns the first match, so a repeated type shares its earlier
                    // index.
                    style.Attributes.FieldOrderIndex = CreateMeasurePropertiesResults.IndexOf(t);
                    style.Attributes.Visibility = true;
                    style.Attributes.MinimumColumnWidth = 50;
                    style.Attributes.BindingMode = eOpBindingMode.OneWay;

                    VelrinexBaseEdit edit = new VelrinexBaseEdit();
                    edit.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
                    style.Attributes.GridColumn = new DevExpress.Xpf.Grid.GridColumn();
                    style.Attributes.GridColumn.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                    style.Attributes.GridColumn.EditSettings = edit;
                    // When the resource lookup returns null, the header falls back to a bitmap
                    // loaded from the relative pack URI.
                    style.Attributes.GridColumn.Header = style.InternalProperties.cResourceCaption ?? new BitmapImage(new Uri("Velrinex.Client.Windows.Common;component/DefaultIcons.97.png", UriKind.Relative));
                    style.Attributes.GridColumn.FieldName = style.Attributes.GridColumnBindingPath = style.Attributes.Name;
                    style.Attributes.GridColumn.MinWidth = gridMinColumnWidth;
                    style.Attributes.GridColumn.UnboundType = DevExpress.Data.UnboundColumnType.String;
                    style.Attributes.GridColumn.UnboundDataType = typeof(string);
                    // Each boolean attribute is mapped to DefaultBoolean True or False, so none of
                    // these column settings is left at Default.
                    style.Attributes.GridColumn.AllowGrouping = style.Attributes.AllowGrouping ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                    style.Attributes.GridColumn.AllowColumnFiltering = style.Attributes.AllowColumnFiltering ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                    style.Attributes.GridColumn.AllowColumnMoving = style.Attributes.AllowColumnMoving ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                    style.Attributes.GridColumn.AllowMovingRows = style.Attributes.AllowMovingRows ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                    edit.Margin = this.defaultEditorMargin;

                    // Set to true for each measure column and not reset within this method.
                    DisableNotifyPropertyChanged = true;

                    DataViewBase kv = (DataViewBase)Grid.View;

                    // The opControl is given the grid as Parent and then added to container. Its
                    // UnboundDataType attribute is linked one way into the total summary data.
                    opControl oc = new opControl(style, typeof(opControl).Name);
                    oc.EnableVisualStateHandling = false;
                    oc.Parent = this.Grid;

                    GridTotalSummaryData.AddDataLink(opStyle_Attributes.GridColumn.UnboundDataTypeProperty, BindingMode.OneWay, oc.Style, "Attributes.GridColumn.UnboundDataType", null, false);

                    container.Children.Add(oc);

                    #region Maske laden (wurde evtl. vom DataServer übernommen?)
                    // Masks are looked up only for Text or Invalid field types, and only a mask
                    // starting with lua: leads to a Lua function lookup by field name.
                    if (style.Attributes.FieldType == Velrinex.Types.eFieldType.Text || style.Attributes.FieldType == Velrinex.Types.eFieldType.Invalid)
                    {
                        string sMask = opControl.GetEditMask(style.Attributes.DBFieldName, false);
                        if (!string.IsNullOrEmpty(sMask))
                        {
                            if (sMask.StartsWith("lua:"))
                            {
                                LuaFunctions.GetLuaFunction(style.Attributes.FieldName);
                            }
                        }
                    }
                    #endregion

                    Factory.CreateControlEditor(oc);

                    // The binding and field setup below runs only while DesignEditColumns is empty
                    // at this point.
                    if (DesignEditColumns.Count == 0)
                    {
                        oc.BeginInit();
                        oc.IsSavingData = oc.IsSavingDesign = false;
                        oc.IsReadOnly = true;
                        oc.CaptionAlignment = eCaptionAlignment.Top;
                        oc.dgCaption.ClipToBounds = false;

                        #region Binding
                        opBindingContext bindingContext = CreateBinding(dt, oc, out Binding b);
                        #endregion
                        GenericLookupCell glc = oc.GetVisualChildren().OfType<GenericLookupCell>().FirstOrDefault();
                        if (glc != null) GenericLookupCell.SetIsControlDefined(glc, true);

                        #region Setging von Fields

                        style.BeginAttributeUpdate();
                        // dt.Fields is indexed with the DIM-prefixed DBFieldName, so the table
                        // must contain that key.
                        opControl_Field.SetValue(oc, dt.Fields[style.Attributes.DBFieldName]);
                        opStyle_Attributes.FieldNameProperty.SetValue(oc.Style.Attributes, style.Attributes.DBFieldName);
                        opStyle_Attributes.FieldDataTypeProperty.SetValue(oc.Style.Attributes, dt.Fields[style.Attributes.DBFieldName].DataType);

                        DataField df;
                        // Takes the data field from the DataFields JSON in AdditionalData when
                        // present. That JSON is turned into cFields, filtered by DBFieldName and
                        // parsed against the table's expando object, yielding null if nothing
                        // matches. Without that entry, the field comes from dt.DataFields.
                        if (dt.AdditionalData != null && dt.AdditionalData.ContainsKey("DataFields"))
                        {
                            JObject ofields = (JObject)dt.AdditionalData["DataFields"];
                            df = ofields.ToObject<cFields>().Values.Where(f => f.Name == oc.Style.Attributes.DBFieldName).Select(f => JsonParserHelper.ParseDataField(f, dt.GetExpandoObject())).FirstOrDefault();
                        }
                        else df = dt.DataFields[style.Attributes.DBFieldName];

                        opControl_DataFields.SetValue(oc, df);

                        oc.BindingContext = (opBindingContext)bindingContext;
                        #endregion
                        // The control's data link points at the view's RequestDataRow.
                        opControl_DataLink.SetValue(oc, kv.RequestDataRow);

                        GenericLookupCell c = oc.GetVisualChildren().OfType<GenericLookupCell>().FirstOrDefault();

                        // Without a GenericLookupCell this returns from SetItemSource itself. The
                        // remaining types, column filters, summaries and items source assignment
                        // are then skipped, while finally still runs.
                        if (c == null) return;
                        oc.EndInit();

                        // Physical tables get defaultCellDataTemplate and all other table types
                        // get defaultCellTemplate.
                        oc.Style.Attributes.GridColumn.EditSettings.DisplayTemplate = base.FindResource(dt.Type == cDataTableType.Physical ? "defaultCellDataTemplate" : "defaultCellTemplate") as DataTemplate;

                        // Right alignment in setting maps to Right and any other value to Left.
                        // Center is applied afterwards, but only to non-Text fields.
                        oc.GetGridCell().HorizontalContentAlignment = (setting.Alignment == eAlignment.Right) ? HorizontalAlignment.Right : HorizontalAlignment.Left;

                        edit.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                        oc.Style.Attributes.GridColumn.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                        if (setting.Alignment == eAlignment.Center && style.Attributes.FieldType != eFieldType.Text) oc.GetGridCell().HorizontalAlignment = HorizontalAlignment.Center;
                    }
                }
                // Column filters are applied after all columns exist and before summaries and the
                // items source are set.
                SetColumnDataTableFilters();

                // User summaries bind ShowInColumn to formula.FieldName. The summary type is the
                // text after the last underscore, so Amount_Sum gives Sum. A suffix that is not a
                // SummaryItemType name makes Enum.Parse throw.
                if (dt.AdditionalData != null && dt.AdditionalData.ContainsKey("User_Summaries"))
                {
                    JObject ofields = (JObject)dt.AdditionalData["User_Summaries"];
                    foreach (cFormula formula in ofields.ToObject<cFields>().Values)
                    {
                        summary = new AggregateSummaryItem();
                        Binding bnd = new Binding("Row");
                        bnd.Path = new PropertyPath(formula.FieldName);
                        bnd.Converter = new EmptyValueConverterDecimal();
                        bnd.Mode = BindingMode.OneWay;
                        bnd.IsAsync = true;
                        BindingOperations.SetBinding(summary, AggregateSummaryItem.ShowInColumnProperty, bnd);
                        summary.SummaryType = (SummaryItemType)Enum.Parse(typeof(SummaryItemType), formula.FieldName.Split('_').Last());
                        summary.TextTemplate = "{0:n3}";
                        Summaries.Add(summary);
                    }
                }
                // Server summaries work like user summaries, but ShowInColumn binds to
                // formula.DataField.Name, while the type still comes from the FieldName suffix.
                if (dt.AdditionalData != null && dt.AdditionalData.ContainsKey("Summaries"))
                {
                    JObject ofields = (JObject)dt.AdditionalData["Summaries"];
                    foreach (cFormula formula in ofields.ToObject<cFields>().Values)
                    {
                        summary = new AggregateSummaryItem();
                        Binding bnd = new Binding("Row");
                        bnd.Path = new PropertyPath(formula.DataField.Name);
                        bnd.Converter = new EmptyValueConverterDecimal();
                        bnd.Mode = BindingMode.OneWay;
                        bnd.IsAsync = true;
                        BindingOperations.SetBinding(summary, AggregateSummaryItem.ShowInColumnProperty, bnd);
                        summary.SummaryType = (SummaryItemType)Enum.Parse(typeof(SummaryItemType), formula.FieldName.Split('_').Last());
                        summary.TextTemplate = "{0:n3}";
                        Summaries.Add(summary);
                    }
                }

                // The items source is assigned after the columns and summaries are in place, and
                // the binding controller is built on that new source.
                gridDataControl1.ItemsSource = new ItemsProviderExpander(dt, this.Grid);

                XtraBindingDataController bindingData;

                // The controller reads Grid.ItemsSource and uses the table name both for the
                // source and for the local binding on Grid.View.
                bindingData = new XtraBindingDataController(Grid.ItemsSource, dt.TableName);
                bindingData.CreateLocalBinding(Grid.View, null, dt.TableName);
            }
            finally
            {
                SuppressCheckEditing--;
            }
        }

        /// <summary>
        /// On each collection change, bindings are refreshed before the total summary visibility is
        /// recomputed.
        /// </summary>
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateBindings();
            UpdateSummaryVisibility();
        }

        private void UpdateSummaryVisibility()
        {
            // The total summary row is shown when at least one GridSummaryItem is visible, and
            // hidden when there are none.
            DataViewBase view = Grid.View;
            IEnumerable<GridSummaryItem> items = Grid.TotalSummary.OfType<GridSummaryItem>();
            view.ShowTotalSummary = items.Count(n => n.Visible) > 0;
        }

        /// <summary>
        /// Reacts only when the sender is a GridColumn that is no longer visible, removing its
        /// field name from the table's VisibleColumns. columnsChanged is set only when that field
        /// name is empty.
        /// </summary>
        private void OnColumnRemoved(object sender, EventArgs e)
        {
            GridColumn column = sender as GridColumn;
            if (column == null) return;
            if (column.Visible) return;

            ConnectorDataTable.VisibleColumns.Remove(column.FieldName);
            if (string.Equals(column.FieldName, "", StringComparison.OrdinalIgnoreCase)) columnsChanged = true;
        }

        /// <summary>
        /// Passes the design name straight to PostLoadDesign and returns its model.
        /// </summary>
        public async Task<DetailGridSettingObjectModel> GetDetailGridSettingObjectModel(string designName)
        {
            return await PostLoadDesign(designName);
        }

        /// <summary>
        /// Returns PostSaveDesign's result for the given name.
        /// </summary>
        public async Task<bool> SaveDesign(string name)
        {
            return await PostSaveDesign(name);
        }

        public void RequestSaveFormularDesignInParent()
        {
            // Copies the delegate first, so the null check and the call see the same handler list.
            EventHandler handler = closedHandler;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fetches the serialized filter for the logged-in user, this control and the last
        /// connector, using an empty string when there is none. It then deserializes the first
        /// opFilter node found in the parsed tree, and returns null when the tree holds no
        /// opFilter.
        /// </summary>
        public async Task<cFilter> GetFilter(string filterGuid)
        {
            string sFilter = await Services.GetService<IVelrinexServices>().GetFilter(SystemInformation.LoggedInUser.Guid, this.controlGuid, lastConnector == null ? string.Empty : lastConnector.Guid, filterGuid);
            opFilterSerializer fs = new opFilterSerializer();

            foreach (opTree t in Factory.ParserCreateObjectTreeFromString(sFilter))
            {
                if (t is opFilter)
                {
                    return (cFilter)fs.Deserialize(t, null);
                }
            }

            return null;
        }

        #region Event and Delegates

        /// <summary>
        /// Subscribers are kept in contentChangedHandler, the same field OnIsDisposing invokes.
        /// Adding and removing use a compare-exchange retry loop instead of a lock.
        /// </summary>
        public event EventHandler<EventArgs> IsDisposing
        {
            add
            {
                EventHandler<EventArgs> expected;
                EventHandler<EventArgs> handler = this.contentChangedHandler;
                do
                {
                    expected = handler;
                    EventHandler<EventArgs> updated = (EventHandler<EventArgs>)Delegate.Combine(expected, value);
                    // CompareExchange returns the value it found; if that differs from expected,
                    // another thread won the race and the loop runs again with the newer delegate.
                    handler = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.contentChangedHandler, updated, expected);
                }
                while (handler != expected);
            }
            remove
            {
                EventHandler<EventArgs> expected;
                EventHandler<EventArgs> handler = this.contentChangedHandler;
                do
                {
                    expected = handler;
                    // Delegate.Remove drops the last matching entry, so a handler added twice must
                    // be removed twice.
                    EventHandler<EventArgs> updated = (EventHandler<EventArgs>)Delegate.Remove(expected, value);
                    handler = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.contentChangedHandler, updated, expected);
                }
                while (handler != expected);
            }
        }

        /// <summary>
        /// Copies the delegate before the null check, so the check and the call use the same
        /// handler list.
        /// </summary>
        protected virtual void OnIsDisposing(EventArgs e)
        {
            EventHandler<EventArgs> handler = contentChangedHandler;
            if (handler != null) handler(this, e);
        }
        #endregion

        #region Methoden für MasterDetailView


        /// <summary>
        /// Wird vom DataServer aufgerufen, nur Interne Funktionen sollten diese Methode nutzen
        /// </summary>
        public async Task<bool> LoadDesignFromDatabaseMasterDetail(string guid)
        {
            // The guid is used as the design name for PostLoadDesign, and false means no design
            // was returned.
            DetailGridSettingObjectModel dgso = await PostLoadDesign(guid);
            if (dgso == null) return false;

            // Unlike LoadDesignFromDatabase, the guid is applied only after a design was found.
            // The cast yields null when the stored table is not a ServerConnectorDataTable, and
            // the following access to Table then throws.
            ConnectorDataTable = dgso.ConnectorDataTable as ServerConnectorDataTable;
            controlGuid = guid;

            // The table is detached from the model before caching it, so detailGridSetting does
            // not keep a second reference to it.
            dgso.ConnectorDataTable = null;
            detailGridSetting = dgso;

            // The items source here wraps ConnectorDataTable.Table and targets gridDataControl1.
            ItemsProviderExpander ipe = new ItemsProviderExpander(ConnectorDataTable.Table, gridDataControl1);
            gridDataControl1.ItemsSource = ipe;

            XtraBindingDataController bindingData;

            bindingData = new XtraBindingDataController(gridDataControl1.ItemsSource, ConnectorDataTable.Table.TableName);
            bindingData.CreateLocalBinding(gridDataControl1.View, null, ConnectorDataTable.Table.TableName);

            // User summaries come from the table's Attributes. Count summaries use "{0}" and all
            // others use "{0:n3}", so Qty_Count shows 12 while Amount_Sum shows 12.000.
            if (ConnectorDataTable.Attributes != null && ConnectorDataTable.Attributes.ContainsKey("User_Summaries"))
            {
                JObject ofields = (JObject)ConnectorDataTable.Attributes["User_Summaries"];
                foreach (cFormula formula in ofields.ToObject<cFields>().Values)
                {
                    AggregateSummaryItem summary = new AggregateSummaryItem();
                    Binding bnd = new Binding("Row");
                    bnd.Path = new PropertyPath(formula.FieldName);
                    bnd.Converter = new EmptyValueConverterDecimal();
                    bnd.Mode = BindingMode.OneWay;
                    bnd.IsAsync = true;
                    BindingOperations.SetBinding(summary, AggregateSummaryItem.ShowInColumnProperty, bnd);
                    summary.SummaryType = (SummaryItemType)Enum.Parse(typeof(SummaryItemType), formula.FieldName.Split('_').Last());
                    summary.TextTemplate = ((SummaryItemType)Enum.Parse(typeof(SummaryItemType), formula.FieldName.Split('_').Last())) == SummaryItemType.Count ? "{0}" : "{0:n3}";
                    Summaries.Add(summary);
                }
            }

            return true;
        }

        /// <summary>
        /// Die GUID sollte in allen Fällen außer dem laden aus dem DataServer angegeben werden
        /// </summary>
        public async Task<bool> LoadDesignFromDatabase(string guid, bool clearFilterIfNoFilterIsSelected = false, Dictionary<string, object> variables = null)
        {
            // An empty guid keeps the current controlGuid but is still passed to PostLoadDesign.
            if (!string.IsNullOrEmpty(guid)) controlGuid = guid;

            DetailGridSettingObjectModel dgso = await PostLoadDesign(guid, null, clearFilterIfNoFilterIsSelected, variables);
            if (dgso == null) return false;

            detailGridSetting = dgso;
            ConnectorDataTable = dgso.ConnectorDataTable;
            // Column properties are restored only after the setting and the table have both been
            // assigned.
            await RestoreColumnProperties(false);

            return true;
        }

        #endregion Methoden für MasterDetailView

        /// <summary>
        /// Builds a request table from the design, with the grid's columns, measure properties,
        /// formulas, summaries, startup order, design and variables in its Attributes. It asks the
        /// service for the user's saved setting, fills server fields and returns the received
        /// table. An empty name returns null.
        /// </summary>
        private async Task<ServerConnectorDataTable> LoadNamedDesign(IServerConnector connector, string designName, 
            eFieldComparison comparison = eFieldComparison.Equal)
        {
            if (String.IsNullOrEmpty(designName)) return null;

            // OverwriteStartupOrder wins when not null, and semicolons are trimmed from both ends,
            // so ";A=1:100;" becomes "A=1:100".
            string sOrder = OverwriteStartupOrder != null ? OverwriteStartupOrder : StartupOrder;
            if (sOrder != null) sOrder = sOrder.Trim(new char[] { ';' });

            string variables = SaveVariables();
            Dictionary<string, object> dctVariables = new Dictionary<string, object>();
            // Variables are parsed only when SaveVariables returned text; otherwise an empty
            // dictionary is sent.
            if (!string.IsNullOrEmpty(variables))
            {
                dctVariables = cVariable.ParseValues(variables, groupedVariables, true, eParseContext.Common);
            }

            // The cast throws if the design supplies another IDataTable type.
            ServerConnectorDataTable dt = (ServerConnectorDataTable)design.GetConnectorDataTable(connector, true, true);
            dt.Attributes.Add(QueryAdditionalData.GridColumns, cField.WriteJson(Grid.Columns));
            dt.Attributes.Add(QueryAdditionalData.MeasureProperties, cMeasureProperty.WriteJson(MeasureProperties));
            dt.Attributes.Add(QueryAdditionalData.FormularProperties, cFormularProperty.WriteJson(Formulars));
            dt.Attributes.Add(QueryAdditionalData.Summaries, cFormularProperty.WriteJson(Summaries));
            dt.Attributes.Add(QueryAdditionalData.AllPivotFormulars, cFormularProperty.WriteJson(AllFormulars));
            dt.Attributes.Add(QueryAdditionalData.DefaultStartupOrder, sOrder);
            dt.Attributes.Add(QueryAdditionalData.DefaultDesign, design.GetDesign());
            dt.Attributes.Add(QueryAdditionalData.DefaultDesignName, designName);
            dt.Attributes.Add(QueryAdditionalData.Variables, variables);
            dt.Attributes.Add(QueryAdditionalData.DictVariables, dctVariables);

            // The name of undoFilterComparison's table is sent when one exists, and null
            // otherwise.
            ServerConnectorDataTableReceived sdt = await Services.GetService<IVelrinexServices>().LoadUserGridSetting(dt,
               SystemInformation.LoggedInUser.Guid, this.controlGuid, designName, undoFilterComparison == null ? null : undoFilterComparison.Field.Table.Name, this.Name);
            // Server fields are filled in on the received table before it is returned.
            await FillServerFields((ServerConnectorDataTable)sdt.Table);

            return (ServerConnectorDataTable)sdt.Table;
        }

        public async Task<ServerConnectorDataTable> GetDefaultDesign(IServerConnector connector)
        {
            // Loads the design named Default with the default Equal comparison.
            return await LoadNamedDesign(connector, "Default");
        }
    }
}
