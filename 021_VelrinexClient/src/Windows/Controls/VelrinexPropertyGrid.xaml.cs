using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.PropertyGrid;
using Velrinex.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexPropertyGrid.xaml
    /// </summary>
    public partial class VelrinexPropertyGrid : UserControl,IDetailViewDetailControl
    {

        public cChildDatabaseObject ChildDatabaseObject { get; set; }
        public IServerConnector Connector { get; set; }
        public string ParentObjectName { get; set; }

        public VelrinexPropertyGrid(IServerConnector connector, string parentObjectName,cChildDatabaseObject childDatabaseObject)
        {
            this.ParentObjectName = parentObjectName;
            this.ChildDatabaseObject = childDatabaseObject;
            this.Connector = connector;
            this.InitializeComponent();
        }
        public async Task ShowData(string parentGuid)
        {
            var selector = new DynamicallyAssignDataEditorsTemplateSelector(this);

            // A new view model is built and loaded on every call, so each parent gets fresh
            // settings from the server rather than reusing earlier ones.
            var model = new VelrinexPropertiesViewModel(this.ChildDatabaseObject, this.Connector, this.ParentObjectName,parentGuid);
            await model.Init();

            // Assigned only after loading finishes, so the grid never binds to a half-filled model
            // or empty descriptions.
            this.PGrid.SelectedObject = model;
            this.PGrid.PropertyDefinitionsSource = model.Descriptions;
            this.PGrid.PropertyValueEditorTemplateSelector = selector;
        }

        // The parent's record whose properties the grid shows (set by the detail view).
        private ServerConnectorDataTable _dataTable;

        public string ControlName => this.Name;

        public cChildDatabaseObject ChildObjectDefinition => this.ChildDatabaseObject;

        public Task RegisterDatasource(cChildDatabaseObject childDatabaseObject, string defaultMember)
        {
            this.ChildDatabaseObject = childDatabaseObject;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the properties of the parent's record now held in dataTable.
        /// </summary>
        public Task RefreshDatasource(ServerConnectorDataTable dataTable)
        {
            this._dataTable = dataTable;
            return this.ShowDetailsAsync(null);
        }

        public void SetDatabaseObject(ServerConnectorDataTable dataTable)
        {
            this._dataTable = dataTable;
        }

        /// <summary>
        /// Shows the properties of the record held; without a record nothing is loaded. The grid
        /// has no field to focus.
        /// </summary>
        public Task ShowDetailsAsync(string focusedFieldName)
        {
            string parentGuid = this._dataTable?.CurrentGuid;
            return string.IsNullOrEmpty(parentGuid) ? Task.CompletedTask : this.ShowData(parentGuid);
        }

        /// <summary>
        /// The property grid shows no rows of its own, so no row plugin is asked.
        /// </summary>
        public Task QueryRowDataPlugins(IDataRow row)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Brings the grid into view inside its container (the detail view calls this for the first
        /// control of a group).
        /// </summary>
        public void BringDataIntoView()
        {
            this.BringIntoView();
        }

        public void Dispose()
        {
            // Only drops the connector reference; the record and parent name stay set.
            this.Connector = null;
        }
    }
}
