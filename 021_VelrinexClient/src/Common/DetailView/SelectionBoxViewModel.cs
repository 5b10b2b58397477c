/*
 * A selection box view model for one field that takes its decorator, data table, database object,
 * decorator map and flags from a field view model, then works out whether the box needs the
 * extended combo box layout and what text to show. The constructor does this copying in a task on
 * the main thread, so these properties are filled in only after the constructor has returned. Each
 * property setter returns early on an equal value and raises PropertyChanged otherwise.
 * PlatformSpecificPatch can be assigned once, and that assignment completes
 * PlatformSpecificPatchSetDfd so that code awaiting it can continue.
 */
#region Using Directives
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Velrinex.Database;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Grid;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Common.Exceptions;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerExtensions;
using Velrinex.Client.Common.DatabaseObjectPresenter;
using Velrinex.Client.Controls.Dashboard.Models;
#endregion Using Directives
namespace Velrinex.Client.Common.DetailView
{
    public partial class SelectionBoxViewModel : SelectionBoxViewModelBase, ISelectionBoxViewModelPlatformSpecificPatch
    {
        #region fields
        private String cachedLabel;
        private String cachedHint;
        /// <summary>
        /// Set back to null whenever DatabaseObject changes, so a value cached here never outlives
        /// the database object it came from.
        /// </summary>
        private SettingObjectModel currentSettingObject;
        private DelayHelper delayHelperCache;
        /// <summary>
        /// Set back to null whenever FieldDecorator changes.
        /// </summary>
        private CFieldDecorator parentFieldDecorator;
        private String cachedText;
        private DelayHelper refreshDelayHelper;
        private GridDataRow selectedDataRow;
        private FieldDataProviderWrapper fieldDataProvider;
        private SelectionGridViewModel gridViewModel;
        #endregion fields
        #region constructor
        /// <summary>
        /// The box is extended only when more than this many visible columns are counted, so 5 or
        /// more qualifies and exactly 4 does not.
        /// </summary>
        public const Int32 ExtendedComboBoxColumnNumThreshold = 4;
        public SelectionBoxViewModel(VelrinexControlFieldViewModel ecfViewModel)
        {
            // All five flags start as true, and only IsAddNewEnabled and IsDropDownEnabled are
            // later overwritten from the field view model, so clear-value, info and search stay
            // enabled unless set elsewhere.
            this.addNewEnabled = true;
            this.clearValueEnabled = true;
            this.dropDownEnabled = true;
            this.infoEnabled = true;
            this.searchEnabled = true;
            // Created here so the readonly field exists before any patch is assigned, even though
            // the property copying below finishes later.
            this.PlatformSpecificPatchSetDfd = new TaskCompletionSource<Object>();
            // The copying runs in a task and is marshalled to the main thread, so right after
            // construction FieldDecorator, DataTable and the rest can still be null.
            TaskHelpers.RunTask(async () =>
            {
                await RunInMainThreadAndWaitAsync((Func<Task>)(async () =>
                {
                    this.FieldDecorator = ecfViewModel.FieldDecorator;
                    this.DataTable = ecfViewModel.DataTable;
                    this.DatabaseObject = ecfViewModel.DatabaseObject;
                    this.FieldDecorators = ecfViewModel.FieldDecorators;
                    this.IsReadOnly = ecfViewModel.IsReadOnly;
                    this.IsTabStop = ecfViewModel.IsTabStop;
                    // Has to follow the FieldDecorator, DataTable and FieldDecorators assignments
                    // above because CalcIsExtendedComboBox reads all three.
                    this.IsExtendedComboBox = await CalcIsExtendedComboBox();
                    this.IsAddNewEnabled = ecfViewModel.IsAddNewEnabled;
                    this.IsDropDownEnabled = ecfViewModel.IsDropDownEnabled;
                    // Comes last so the text is computed from the fully assigned field, table and
                    // database object.
                    this.DisplayedText = await CalcDisplayedText();
                }), this);
            });
        }
        #endregion constructor
        #region IsAddNewEnabled
        private Boolean addNewEnabled;
        /// <summary>
        /// IsAddNewEnabled and the other flag properties below all work the same way: assigning an
        /// equal value raises no PropertyChanged.
        /// </summary>
        public Boolean IsAddNewEnabled
        {
            get
            {
                return this.addNewEnabled;
            }
            set
            {
                if (this.addNewEnabled == value)
                    return;
                this.addNewEnabled = value;
                this.OnPropertyChanged();
            }
        }
        #endregion IsAddNewEnabled
        #region IsClearValueEnabled
        private Boolean clearValueEnabled;
        public Boolean IsClearValueEnabled
        {
            get
            {
                return this.clearValueEnabled;
            }
            set
            {
                if (this.clearValueEnabled == value)
                    return;
                this.clearValueEnabled = value;
                this.OnPropertyChanged();
            }
        }
        #endregion IsClearValueEnabled
        #region IsDropDownEnabled
        private Boolean dropDownEnabled;
        public Boolean IsDropDownEnabled
        {
            get
            {
                return this.dropDownEnabled;
            }
            set
            {
                if (this.dropDownEnabled == value)
                    return;
                this.dropDownEnabled = value;
                this.OnPropertyChanged();
            }
        }
        #endregion IsDropDownEnabled
        #region IsInfoEnabled
        private Boolean infoEnabled;
        public Boolean IsInfoEnabled
        {
            get
            {
                return this.infoEnabled;
            }
            set
            {
                if (this.infoEnabled == value)
                    return;
                this.infoEnabled = value;
                this.OnPropertyChanged();
            }
        }
        #endregion IsInfoEnabled
        #region IsSearchEnabled
        private Boolean searchEnabled;
        public Boolean IsSearchEnabled
        {
            get
            {
                return this.searchEnabled;
            }
            set
            {
                if (this.searchEnabled == value)
                    return;
                this.searchEnabled = value;
                this.OnPropertyChanged();
            }
        }
        #endregion IsSearchEnabled
        #region DatabaseObject
        private DatabaseObjectModel currentDatabaseObject;
        public DatabaseObjectModel DatabaseObject
        {
            get
            {
                return this.currentDatabaseObject;
            }
            set
            {
                // Uses the == operator of DatabaseObjectModel, so assigning an equal object skips
                // both the cache reset and the notification.
                if (currentDatabaseObject == value)
                    return;
                this.currentDatabaseObject = value;
                this.currentSettingObject = null;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Builds a new DatabaseObjectModel whose value is the current field's name. baseDbObj
        /// appears only in the error data. When the field name is null or empty, the method throws
        /// instead of returning.
        /// </summary>
        private DatabaseObjectModel CalcDatabaseObject(DatabaseObjectModel baseDbObj = null)
        {
            String fieldName = this.Field?.Name;
            if (String.IsNullOrEmpty(fieldName))
                throw this.LogException(
                    GeneralHelpers.WithData<InvalidDataException>(
                        new InvalidDataException(this, "Fehlerhafte Daten.", "FieldName not initialized."),
                        new { this.Field, baseDbObj, FieldName = this.Field.Name, TableName = baseDbObj.Name }),
                    "FieldName not initialized.");
            var result = new DatabaseObjectModel();
            result.SetValue(fieldName);
            return result;
        }
        #endregion DatabaseObject
        #region DataTable
        private ServerConnectorDataTable currentDataTable;
        public ServerConnectorDataTable DataTable
        {
            get
            {
                return this.currentDataTable;
            }
            private set
            {
                if (this.currentDataTable == value)
                    return;
                this.currentDataTable = value;
                this.OnPropertyChanged();
            }
        }
        #endregion DataTable
        #region DisplayedText
        /// <summary>
        /// The getter hands out String.Empty in place of null, but the setter compares against the
        /// raw field. Assigning "" while the field is null therefore still raises PropertyChanged.
        /// </summary>
        private String currentDisplayedText;
        public String DisplayedText
        {
            get
            {
                if (this.currentDisplayedText == null)
                    return String.Empty;
                return this.currentDisplayedText;
            }
            set
            {
                if (this.currentDisplayedText == value)
                    return;
                this.currentDisplayedText = value;
                this.OnPropertyChanged();
            }
        }
        #endregion DisplayedText
        #region Field
        /// <summary>
        /// Null when no decorator is set, otherwise the decorator's Core.
        /// </summary>
        public cField Field
        {
            get
            {
                var Field = this.FieldDecorator;
                if (Field == null)
                    return null;
                return Field.Core;
            }
        }
        #endregion Field
        #region FieldDecorator
        private CFieldDecorator currentFieldDecorator;
        public CFieldDecorator FieldDecorator
        {
            get
            {
                return this.currentFieldDecorator;
            }
            private set
            {
                if (this.currentFieldDecorator == value)
                    return;
                // The handler is removed from the old decorator before the switch, so a replaced
                // decorator no longer calls back into this view model.
                if (this.currentFieldDecorator != null)
                    this.currentFieldDecorator.PropertyChanged -= this.OnFieldDecoratorPropertyChanged;
                this.currentFieldDecorator = value;
                this.parentFieldDecorator = null;
                if (this.currentFieldDecorator != null)
                    this.currentFieldDecorator.PropertyChanged += this.OnFieldDecoratorPropertyChanged;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// The handler's body is empty, so changes raised by the decorator cause no work here.
        /// </summary>
        private void OnFieldDecoratorPropertyChanged(Object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        #endregion FieldDecorator
        #region UpdateField
        /// <summary>
        /// Points the view model at another field and then recomputes the layout flag and the
        /// displayed text in the same order the constructor uses. When baseDatabaseObject is left
        /// out, DatabaseObject becomes null and the cached setting object is cleared.
        /// </summary>
        private async Task UpdateField(CFieldDecorator newFieldDecorator, ServerConnectorDataTable dataTable, IReadOnlyDictionary<String, CFieldDecorator> fieldDecorators, DatabaseObjectModel baseDatabaseObject = null)
        {
            this.FieldDecorator = newFieldDecorator;
            this.DataTable = dataTable;
            this.DatabaseObject = baseDatabaseObject;
            this.IsExtendedComboBox = await CalcIsExtendedComboBox();
            this.DisplayedText = await CalcDisplayedText();
        }
        #endregion UpdateField
        #region FieldDecorators
        private IReadOnlyDictionary<String, CFieldDecorator> currentFieldDecorators;
        public IReadOnlyDictionary<String, CFieldDecorator> FieldDecorators
        {
            get
            {
                return this.currentFieldDecorators;
            }
            private set
            {
                if (this.currentFieldDecorators == value)
                    return;
                this.currentFieldDecorators = value;
                this.OnPropertyChanged();
            }
        }
        #endregion FieldDecorators
        #region IsExtendedComboBox
        private Boolean extendedComboBox;
        public Boolean IsExtendedComboBox
        {
            get
            {
                return this.extendedComboBox;
            }
            private set
            {
                if (this.extendedComboBox == value)
                    return;
                this.extendedComboBox = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Counts the visible columns of the table that resolves the field's relation. With no
        /// DataTable the result is false, and a decorator whose Core is null makes it throw
        /// InvalidCastException. Example: six columns have visible decorators but one of them
        /// belongs to a table other than the field's link target, which leaves five, and 5 &gt; 4
        /// gives true.
        /// </summary>
        private async Task<Boolean> CalcIsExtendedComboBox()
        {
            if (this.DataTable == null)
                return false;
            Int32 numVisibleTableColumns = 0;
            var dt = this.DataTable;
            if (dt != null && this.FieldDecorator != null)
            {
                if (this.Field == null)
                    throw new InvalidCastException("No Field defined: " + (this.Field?.Name == null ? "null" : this.Field?.Name));
                DataTable BindingDataTable = null;
                BindingDataTable = this.DataTable.GetRelationTableForResolving(this.Field);
                List<string> cols = new List<string>();
                // First pass: a column is kept only when its Expression is a key in
                // FieldDecorators and that decorator is visible. The column's ColumnName is what
                // gets collected.
                foreach (DataColumn dc in BindingDataTable.Columns)
                {
                    if (this.FieldDecorators.ContainsKey(dc.Expression))
                    {
                        var cFieldDecorator = this.FieldDecorators[dc.Expression];
                        if (cFieldDecorator.ControlVisible)
                        {
                            var relTable = ServerConnectorDataTable.GetRelatedColumns(dt, cFieldDecorator.Core);
                            if (relTable != null)
                            {
                                // A column related to some table other than the field's
                                // LinkDatabaseObject is skipped. When the field has no link
                                // object, or the column has no related table, the column is kept.
                                if (this.Field != null && this.Field.LinkDatabaseObject != null
                                    && this.Field.LinkDatabaseObject.Name != relTable.Name)
                                    continue;
                            }
                            cols.Add(dc.ColumnName);
                        }
                    }
                }
                // Second pass: each collected name is looked up in the server's dictionary, and
                // the decorator stored under the dictionary entry's name is checked for visibility
                // once more.
                foreach (var colName in cols)
                {
                    var columnHead = ServerConnectorServer.Instance.DatabaseDesign.tDictionary.Find(d => d.Name == colName);
                    if (columnHead != null)
                    {
                        // When no key matches, FirstOrDefault returns the default KeyValuePair
                        // with a null Value, so the null check below also covers absent entries.
                        CFieldDecorator column = this.FieldDecorators.Where(tdDic => tdDic.Key == columnHead.Name).FirstOrDefault().Value;
                        if (column != null)
                            if (column.ControlVisible)
                                numVisibleTableColumns = numVisibleTableColumns + 1;
                    }
                }
            }
            var result = numVisibleTableColumns > SelectionBoxViewModel.ExtendedComboBoxColumnNumThreshold;
            return result;
        }
        #endregion IsExtendedComboBox
        #region IsReadOnly
        private Boolean readOnly;
        public Boolean IsReadOnly
        {
            get
            {
                return this.readOnly;
            }
            private set
            {
                if (this.readOnly == value)
                    return;
                this.readOnly = value;
                this.OnPropertyChanged();
            }
        }
        #endregion IsReadOnly
        #region IsTabStop
        private Boolean tabStop;
        public Boolean IsTabStop
        {
            get
            {
                return this.tabStop;
            }
            private set
            {
                if (this.tabStop == value)
                    return;
                this.tabStop = value;
                this.OnPropertyChanged();
            }
        }
        #endregion IsTabStop
        #region PlatformSpecificPatch
        /// <summary>
        /// Completed when PlatformSpecificPatch is assigned, so callers can await its Task until
        /// the patch is available.
        /// </summary>
        public readonly TaskCompletionSource<Object> PlatformSpecificPatchSetDfd;
        private ISelectionBoxViewModelPlatformSpecificPatch currentPlatformSpecificPatch;
        public ISelectionBoxViewModelPlatformSpecificPatch PlatformSpecificPatch
        {
            get
            {
                // Reading the property before it has been assigned throws a logged
                // NullReferenceException instead of returning null.
                if (this.currentPlatformSpecificPatch == null)
                {
                    String message = "PlatformSpecificPatch is not set.";
                    throw this.LogException(message, new NullReferenceException(message), nameof(PlatformSpecificPatch));
                }
                return this.currentPlatformSpecificPatch;
            }
            set
            {
                // Assigning null while nothing is set, or assigning the same patch again, is a
                // no-op.
                if (this.currentPlatformSpecificPatch == value)
                    return;
                // A different value after the first assignment throws, which keeps SetResult to a
                // single call, since a second SetResult on the same source would throw.
                if (this.currentPlatformSpecificPatch != null)
                    throw this.LogException(new InvalidOperationException("Already set"), nameof(PlatformSpecificPatch));
                this.currentPlatformSpecificPatch = value;
                this.PlatformSpecificPatchSetDfd.SetResult(null);
                this.OnPropertyChanged();
            }
        }
        #endregion PlatformSpecificPatch
    }
}
