/*
 * Describes a detail view control for a child database object under a named parent. ShowData is
 * awaited with the parent record's GUID, and Connector is its server link.
 */
using System.Threading.Tasks;
using Velrinex.Database;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface IDetailViewDetailControlBase
    {
        string Name { get; set; }

        cChildDatabaseObject ChildDatabaseObject { get; set; }
        string ParentObjectName { get; set; }

        Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector Connector { get; set; }

        Task ShowData(string parentGuid);
    }
}
