/*
 * Builds the view model for one record of a database object shown in a detail view. Create fetches
 * the object's "DetailView" design setting, sets the edit mode and record GUID, and then awaits
 * InitializeAsync. When the design changes, OnDesignChanged strips the action-button group from
 * the layout, collects the selection-box field names and clears the cached control-field lists.
 * LoadDataTable builds a field list from the design, adds default and parent names, prunes dotted
 * names, opens a server table with one row and completes DataTableLoadedDfd. Control-field view
 * models are created lazily after that, and ValidateVelrinexControlFields checks them against the
 * design.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DatabaseObjectPresenter;
using Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus;
using Velrinex.Client.Common.ServerExtensions;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Control;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Enums;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Common.DetailView.Instruments;
using Velrinex.Client.Common.Exceptions;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Utility.Helpers;
using Velrinex.Types;

#nullable enable

namespace Velrinex.Client.Common.DetailView
{
    /// <summary>
    /// Holds a single data row. The design setting decides which fields are loaded and which
    /// control-field view models may be created.
    /// </summary>
    public class DetailViewViewModel : DatabaseObjectPresenterViewModelBase
    {
        /// <summary>
        /// Extends the base property-name constants, so GridDataRow change notifications use the
        /// same naming scheme as the inherited properties.
        /// </summary>
        public class DetailViewNames
            : DatabaseObjectPresenterViewModelBase.PropertyNames 
        {
            public const string GridDataRow = nameof(GridDataRow);
        }

        /// <summary>
        /// ID of the layout group that RemoveActionButtons deletes from the design layout; it is
        /// compared case-insensitively.
        /// </summary>
        public const string ActionButtonsId = "GroupButtons";

        /// <summary>
        /// Added to the requested field names unless the object is "Settings" or a view; names
        /// already requested are not added twice.
        /// </summary>
        private static readonly string[] DefaultFieldNames = new string[]
        {
            "AUTONR",
            "status",
            "GD2GUID",
            "USER2GUID",
            "WHEN2GUID",
            "DOC_TYPE",
        };

        private DetailViewDatabaseObjectContainer? detailViewDatabaseObjectContainer;

        public DetailViewViewModel( )
        {
        }

        /// <summary>
        /// Used only by Create; it sets just the object name, and the rest is filled in by Create
        /// before initialization.
        /// </summary>
        private DetailViewViewModel( string dbObjName )
        {
            this.DatabaseObject = new DatabaseObjectModel { Name = dbObjName };
        }

        /// <summary>
        /// The design is fetched before the instance exists, so SettingObject is already set when
        /// InitializeAsync runs. A null guid yields a fresh GUID string; in Edit mode the guid is
        /// the filter used to load the row.
        /// </summary>
        public static async Task<DetailViewViewModel> Create( string dbObjName, eDataSetEditMode editMode, string? guid = null )
        {
            var designSetting = await ApiHelper.Instance.GetObjectDesignSetting( dbObjName, true, true, "DetailView" );
            var designContent = designSetting.Content;

            var vm = new DetailViewViewModel( dbObjName );
            vm.EditMode = editMode;
            vm.Guid = guid ?? System.Guid.NewGuid( ).ToString( );
            vm.SettingObject = new SettingObjectModel
            {
                Value = designContent,
                Type = SettingType.DETAILVIEW,
            };

            await vm.InitializeAsync( );

            return vm;
        }

        /// <summary>
        /// Created on first access and reused afterwards, with this view model as its owner.
        /// </summary>
        public override IDatabaseObjectContainer DatabaseObjectContainer
            => this.detailViewDatabaseObjectContainer
            ?? ( this.detailViewDatabaseObjectContainer = new DetailViewDatabaseObjectContainer( this ) );

        /// <summary>
        /// Dropping the cache makes the next FieldDecorators access rebuild the decorators from the
        /// new table's fields.
        /// </summary>
        protected override void OnDataTableChanged( )
        {
            this._FieldDecorators = null;
        }

        public eDataSetEditMode EditMode { get => _eEditMode; private set { _eEditMode = value; } }
        private eDataSetEditMode _eEditMode;

        /// <summary>
        /// Set only by Create, so it stays null after the parameterless constructor.
        /// </summary>
        public string Guid { get; private set; } = null!;

        public override string SelectedGuid
            => this.Guid;

        private GridDataRow? _GridDataRow;
        public GridDataRow? GridDataRow
        {
            get => _GridDataRow;
            private set {
                // Equal values raise no PropertyChanged notification.
                if ( Equals( _GridDataRow, value ) ) {
                    return;
                }

                _GridDataRow = value;

                this.OnPropertyChanged( DetailViewNames.GridDataRow );
            }
        }

        public IDetailViewViewModelPlatformSpecificPatch PlatformSpecificPatch
        {
            get => ( IDetailViewViewModelPlatformSpecificPatch )this.GetValue( )!;
            set => this.SetValue( value );
        }

        /// <summary>
        /// The detail view has no search, so every search-text change throws.
        /// </summary>
        protected override Task OnSearchTextChangedImpl( string searchText )
            => throw new UnimplementedException( this, null, "Searching is not supported in the detail view." );

        #region Fields

        private cFields? _AllFields;

        /// <summary>
        /// The first call queries the object's fields and keeps the result for the lifetime of this
        /// instance; later calls reuse it.
        /// </summary>
        private async Task<cFields> GetAllFields( )
            => this._AllFields ?? ( this._AllFields = await this.DatabaseObject.GetFields( false ) );

        [Obsolete("Use FieldDecorators instead. ")]
        private Velrinex.Database.cFields? Fields
            => this.DataTable.Fields;

        private IReadOnlyDictionary<string, CFieldDecorator>? _FieldDecorators;
        /// <summary>
        /// Built from DataTable.Fields on first access and cleared by OnDataTableChanged whenever
        /// the table is replaced.
        /// </summary>
        public IReadOnlyDictionary<string, CFieldDecorator> FieldDecorators
            => _FieldDecorators
            ?? ( _FieldDecorators = this.FetchFieldDecorators( ) );

        private IReadOnlyDictionary<string, CFieldDecorator> FetchFieldDecorators( )
            => this.DataTable.Fields.ToFieldDecorators( );

        /// <summary>
        /// Re-evaluated on every enumeration and may contain dotted names such as "Customer.Name",
        /// which PruneFieldNames later checks.
        /// </summary>
        public IEnumerable<string> FieldNames
            => this.DesignSetting.Content.DetailViewDesign.Controls
                .Select( cj => cj.PropertyName )
                .Where( fn => !string.IsNullOrEmpty( fn ) );

        /// <summary>
        /// False when no control-field view model has been created yet.
        /// </summary>
        public bool IsChanged
            => this.VelrinexControlFields.Any( ecf => ecf.IsChanged );

        private Dictionary<string, VelrinexControlFieldViewModel>? _VelrinexControlFieldDictionary;
        /// <summary>
        /// Nulled in OnDesignChanged, so view models built for an earlier design are discarded and
        /// rebuilt on demand.
        /// </summary>
        public Dictionary<string, VelrinexControlFieldViewModel> VelrinexControlFieldDictionary
            => _VelrinexControlFieldDictionary
            ?? ( _VelrinexControlFieldDictionary = new Dictionary<string, VelrinexControlFieldViewModel>( ) );
        public IEnumerable<VelrinexControlFieldViewModel> VelrinexControlFields
            => VelrinexControlFieldDictionary.Values;

        /// <summary>
        /// Note: this method is better not to be called, because the <see cref="OnDesignChanged"/> may be called after the fields are queried before the ui is created, this may lead to problems!
        /// </summary>
        public VelrinexControlFieldViewModel? GetVelrinexControlField( string fieldName )
        {
            // Repeated calls for the same name return the same instance; a view model is created
            // only when the name is missing.
            var mvm = VelrinexControlFieldDictionary.TryFetchValue( fieldName, null );

            if ( mvm != null ) {
                return mvm;
            }

            return AddVelrinexControlField( fieldName );
        }

        /// <exception cref="InvalidOperationException"></exception>
        /// <exception cref="ArgumentException"></exception>
        private VelrinexControlFieldViewModel AddVelrinexControlField( string fieldName )
        {
            // Creation needs the loaded table, because the field decorator comes from
            // DataTable.Fields.
            if ( !this.DataTableLoadedDfd.Task.IsCompleted ) {
                throw this.LogError( new InvalidOperationException( "DataTable not loaded." ), "DV-10078" );
            }

            // The name must match both a field of the loaded table and a design control's
            // PropertyName; if either is missing, an ArgumentException is logged and thrown.
            CFieldDecorator? fd = this.FieldDecorators.TryFetchValueR( fieldName, null );

            if ( fd == null ) {
                throw this.LogError( new ArgumentException( $"The field: {fieldName}, was not returned from the server.",
                    nameof( fieldName ) ), "DV-10078" );
            }

            var controlJson = this.DesignSetting.Content.DetailViewDesign.Controls.FirstOrDefault( cj => cj.PropertyName == fieldName );

            if ( controlJson == null ) {
                throw this.LogError( new ArgumentException( $"Designsetting is not accoring to a database-field ({fieldName}), please expand Design-Settings or change parsing class in XAML of DetailView!",
                    nameof( fieldName ) ), "DV-10078" );
            }

            var mvm = new VelrinexControlFieldViewModel(
                this,
                controlJson,
                fd
            );

            // Dictionary.Add throws on a duplicate key; the lookup in GetVelrinexControlField
            // keeps that from happening.
            VelrinexControlFieldDictionary.Add( fieldName, mvm );

            return mvm;
        }

        private List<Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Control.DetailViewControlJson>? _JsonVelrinexControlFields;

        /// <summary>
        /// Cached subset of the design controls of type VelrinexControlField; it is reset on each
        /// design change.
        /// </summary>
        public List<Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Control.DetailViewControlJson> JsonVelrinexControlFields
            => ( _JsonVelrinexControlFields ?? ( _JsonVelrinexControlFields = this.FetchJsonVelrinexControlFields( ) ) );

        private List<Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Control.DetailViewControlJson> FetchJsonVelrinexControlFields( )
            => this.DesignSetting.Content.DetailViewDesign.Controls.Where(
                controlJson => controlJson.cType == DesignSettingsControlTypes.VelrinexControlField ).ToList( );

        /// <summary>
        /// Throws with both name lists attached unless the created view models match the design's
        /// control fields one to one.
        /// </summary>
        public void ValidateVelrinexControlFields( )
        {
            if ( this.HaveSameControlFields( ) ) {
                return;
            }

            throw this.LogError( new ValidationFailedException( this, null, "Validate VelrinexControlFields failed." )
                .WithData( new
                {
                    DesignControlFields = this.JsonVelrinexControlFields.Select( cj => cj.Fieldname ).Join( ", " ),
                    VelrinexControlFields = this.VelrinexControlFields.Select( vm => vm.FieldName ).Join( ", " ),
                } ), "Validate VelrinexControlFields failed." );
        }

        /// <summary>
        /// The count check catches extra dictionary entries that the containment check alone would
        /// miss. Example: design {A, B} against dictionary {A, C} has equal counts, but B is
        /// missing, so the check fails.
        /// </summary>
        private bool HaveSameControlFields( )
            => this.JsonVelrinexControlFields.Count == this.VelrinexControlFieldDictionary.Count
            &&
            this.JsonVelrinexControlFields.All( this.IsInControlFieldDictionary );

        private bool IsInControlFieldDictionary( DetailViewControlJson cj )
            => this.VelrinexControlFieldDictionary.ContainsKey( cj.PropertyName );

        /// <summary>
        /// Old and new fields must pair up by name, otherwise it throws. Fields without a created
        /// view model, or whose value is unchanged, are skipped; otherwise the new value is pushed
        /// into the view model.
        /// </summary>
        private void UpdateChangedField( cField oldField, cField newField )
        {
            if ( oldField.Name != newField.Name ) {
                throw this.LogException( "The fields of the refreshed data table do not match the previous fields.", null, "DV-10079" );
            }

            var mvm = this.VelrinexControlFieldDictionary.TryFetchValue( oldField.Name, null );

            if ( mvm == null ) {
                return;
            }

            if ( oldField.Value == newField.Value ) {
                return;
            }

            mvm.Value = newField.Value;
        }

        #endregion
        #region DesignSetting

        /// <summary>
        /// The base runs first; then the layout is edited in place, the selection-box map is
        /// rebuilt and the caches are cleared, so later control-field lookups use the new design.
        /// </summary>
        protected override void OnDesignChanged( )
        {
            base.OnDesignChanged( );

            var dvds = this.DesignSetting.Content.DetailViewDesign;
            var layoutSettings = dvds.LayoutSettings;

            this.RemoveActionButtons( layoutSettings.childItems );
            this.FetchSelectionBoxFieldNames( dvds );

            this._VelrinexControlFieldDictionary = null; // invalidate
            this._JsonVelrinexControlFields = null;
        }

        /// <summary>
        /// Removes only the first matching group. Direct children are searched first, then each
        /// child group recursively, and the search stops at the first group where removal
        /// succeeded. Example: root [X [GroupButtons]] is not matched at the root, but the
        /// recursion into X removes it and returns true.
        /// </summary>
        private bool RemoveActionButtons( XElementList<LayoutElementXml> childItems )
        {
            var actionButtonIndex = childItems.FindIndex( lex =>
                lex is LayoutGroupXml lg && lg.ID.Equals( DetailViewViewModel.ActionButtonsId, StringComparison.OrdinalIgnoreCase ) );

            if ( actionButtonIndex != -1 ) {
                this.LogError( $"Remove Action buttons.", null, "MUN-10077" );

                childItems.RemoveAt( actionButtonIndex );

                return true;
            }

            return childItems.OfType<LayoutGroupXml>( ).FirstOrDefault( this.RemoveActionButtonsFromGroup ) != null;
        }
        private bool RemoveActionButtonsFromGroup( LayoutGroupXml lg )
            => this.RemoveActionButtons( lg.Layout );

        private Dictionary<string, string>? _SlectionBoxFieldNames;
        public IReadOnlyDictionary<string, string>? SlectionBoxFieldNames
            => _SlectionBoxFieldNames;

        /// <summary>
        /// For each layout element whose control's PropertyName has exactly one dot, maps the
        /// prefix to the full name, and the first occurrence wins. Example: "Customer.Name" then
        /// "Customer.City" gives {"Customer": "Customer.Name"}.
        /// </summary>
        private void FetchSelectionBoxFieldNames( DetailViewDesignJson dvds )
        {
            this._SlectionBoxFieldNames = new Dictionary<string, string>( );

            var tabControlItems = dvds.Layout.AllChildItems.OfType<LayoutElementXml>( ).Select( le => le.id )
                .Select( id => dvds.Controls.FirstOrDefault( controlJson => controlJson.id == id ) )
                .Where( cj => cj != null )
                .Where( cj => cj!.PropertyName.CountOf( '.' ) == 1 );

            foreach ( var cj in tabControlItems ) {

                var fieldName = cj!.PropertyName.Substring( 0, cj.PropertyName.IndexOf( ".", StringComparison.Ordinal ) );

                if ( this._SlectionBoxFieldNames.ContainsKey( fieldName ) ) {
                    continue;
                }

                this._SlectionBoxFieldNames[ fieldName ] = cj.PropertyName;
            }

        }

        #endregion
        #region LoadData

        /// <summary>
        /// Completed by LoadDataTable only after DataTable is assigned; AddVelrinexControlField
        /// refuses to run before it completes.
        /// </summary>
        public TaskCompletionSource<object?> DataTableLoadedDfd = new( );

        private async Task LoadDataTable( )
        {
            ServerConnectorDataTable connectorDataTable;

            try {
                // Order matters: the defaults have no dot, so pruning leaves them alone, and
                // parent names are added after pruning, so they are never removed.
                var fieldNames = this.FieldNames.ToFieldNames( );

                await this.AddDefaultFieldNames( fieldNames );
                await this.PruneFieldNames( fieldNames );
                this.AddParentFieldNames( fieldNames );

                var dbObjFilter = new cFilter( );

                // Only Edit filters by GUID; in any other mode the table opens with an empty
                // filter.
                if ( this.EditMode == eDataSetEditMode.Edit ) {
                    dbObjFilter.Comparisons.Add( new cFilterComparison( "GUID", eFieldComparison.Equal, this.SelectedGuid ) );
                }

                connectorDataTable = new ServerConnectorDataTable( ApiHelper.Instance, this.DatabaseObject.Name, fieldNames );
                connectorDataTable.SetModefied( true );
                // Edit maps to Mode 1, and every other mode to -1.
                connectorDataTable.Mode = this.EditMode == eDataSetEditMode.Edit ? 1 : -1;

                await connectorDataTable.Open( dbObjFilter, null, null );

                var dataRow = connectorDataTable.Rows.FirstOrDefault( );

                // A missing row in Edit mode is an error; in any other mode a new row is added
                // when none is returned.
                if ( this.EditMode == eDataSetEditMode.Edit && dataRow is null ) {
                    throw new InvalidDataException( this, "The data set does not exist on the server.", this.SelectedGuid );
                }

                dataRow ??= connectorDataTable.RowCollection.AddNew( );

                this.GridDataRow = new GridDataRow( dataRow );

                // The table is assigned before the task completes, so awaiting callers see it.
                this.DataTable = connectorDataTable;

                // A second completion attempt returns false and is only logged. On failure the
                // exception is logged and rethrown, and DataTableLoadedDfd is left incomplete.
                if ( !this.DataTableLoadedDfd.TrySetResult( null ) ) {
                    this.LogWarning( "DataTable was already loaded.", null, "DV-10080" );
                }
            }
            catch ( Exception ex ) {
                this.LogException( "Loading the data table failed.", ex, "DV-10080" );
                throw;
            }
        }

        private async Task AddDefaultFieldNames( cFieldNames fieldNames )
        {
            // The name comparison is case-insensitive, so "settings" also skips the defaults.
            if ( this.DatabaseObject.Name.Equals( "Settings", StringComparison.OrdinalIgnoreCase ) ) {
                return;
            }

            if ( await this.DatabaseObject.IsView( ) ) {
                return;
            }

            // Example: design fields [Name, status] gain AUTONR, GD2GUID, USER2GUID, WHEN2GUID and
            // DOC_TYPE, while status is not repeated.
            DefaultFieldNames.Where( fn => !fieldNames.Contains( fn ) ).ForEach( fieldNames.Add );
        }

        private async Task PruneFieldNames( cFieldNames fieldNamesInDvDesign )
        {
            cFields? allFields = null;

            // The loop iterates a copy, because removing from the list being enumerated would
            // throw. The field query runs only on the first iteration, so an empty list triggers
            // no server call.
            foreach ( var fieldName in fieldNamesInDvDesign.ToList( ) ) {
                if ( allFields == null ) {
                    allFields = await this.GetAllFields( );
                }

                var separatorIndex = fieldName.IndexOf( ".", StringComparison.Ordinal );

                // A dotted name is kept only when its prefix is a real field. Example:
                // "Customer.Name" is removed if the object has no field "Customer"; undotted names
                // are always kept.
                if ( separatorIndex >= 0 && !allFields.ContainsKey( fieldName.Substring( 0, separatorIndex ) ) ) {
                    fieldNamesInDvDesign.Remove( fieldName );
                }
            }
        }

        private void AddParentFieldNames( cFieldNames fieldNames )
        {

            // Needs the map built by OnDesignChanged, because a null map fails here; parent names
            // already in the list are skipped.
            var col = this.SlectionBoxFieldNames!
                .Select( kvp => kvp.Value )
                .SelectManyNullSafe( fieldName => fieldName.GetParentFieldNames( true ) )
                .Where( parentFieldName => !fieldNames.Contains( parentFieldName ) );

            col.ForEach( fieldNames.Add );
        }

        #endregion
        #region Other

        protected override DatabaseObjectPresenterWorkMenuBase? CreateOwnWorkMenu( )
            => new DetailViewWorkMenu( this );

        #endregion
        #region RefreshForSelectionBox

        /// <summary>
        /// Enters edit mode only when the table is not already editing, applies the selected item
        /// to the bound field, then refreshes every decorator so displayed values reflect the
        /// change.
        /// </summary>
        public async Task RefreshForSelectionBox( SelectionBoxViewModel selectionBox )
        {
            if ( this.DataTable.EditMode == eDataSetEditMode.None ) {
                await this.DataTable.Edit( true, false );
            }

            await this.DataTable.ApplySelectionAsync( selectionBox.SelectedItem, selectionBox.BindingName, true );

            this.FieldDecorators.Select( kvp => kvp.Value ).ForEach( fd => fd.RefreshValue( ) );
        }

        private async void RefreshForSelectionBox_Sketches( SelectionBoxViewModel selectionBox )
        {
            var oldFields = this.DataTable.Fields.Select( kvp => kvp.Value.Copy( ) ).ToList( );

            this.LogWarning( "Fields before refresh: "
                + this.DataTable.Fields.Select( kvp => kvp.Value.Name + ": " + kvp.Value.ValueString ).Join( ", " ),
                null, "DV-10079" );

            await this.DataTable.Edit( true, false );

            _ = this.DataTable.ApplySelectionAsync( selectionBox.SelectedItem, selectionBox.BindingName, true );

            this.LogWarning( "Fields after refresh: "
                + this.DataTable.Fields.Select( kvp => kvp.Value.Name + ": " + kvp.Value.ValueString ).Join( ", " ),
                null, "DV-10079" );

            oldFields.ZipDo( this.DataTable.Fields.Select( kvp => kvp.Value ), this.UpdateChangedField );
        }

        #endregion
    }
}
