using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// A control of the detail view that shows records belonging to the view's record (its child
    /// records): the view hands it the record's data table and the child object it shows.
    /// </summary>
    public interface IDetailViewDetailControl
    {
        string ControlName { get; }

        /// <summary>
        /// The child object of the view's database object that the control shows.
        /// </summary>
        cChildDatabaseObject ChildObjectDefinition { get; }

        Task RegisterDatasource(cChildDatabaseObject childDatabaseObject, string defaultMember);

        /// <summary>
        /// Reloads the control's records for the record now held in dataTable.
        /// </summary>
        Task RefreshDatasource(ServerConnectorDataTable dataTable);

        void SetDatabaseObject(ServerConnectorDataTable dataTable);

        Task ShowDetailsAsync(string focusedFieldName);

        Task QueryRowDataPlugins(IDataRow row);
    }
}
