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
            await model.LoadAsync();

            // Assigned only after loading finishes, so the grid never binds to a half-filled model
            // or empty descriptions.
            this.PGrid.SelectedObject = model;
            this.PGrid.PropertyDefinitionsSource = model.Descriptions;
            this.PGrid.PropertyValueEditorTemplateSelector = selector;
        }

        public void Dispose()
        {
            // Only drops the connector reference; the record and parent name stay set.
            this.Connector = null;
        }
    }
}
