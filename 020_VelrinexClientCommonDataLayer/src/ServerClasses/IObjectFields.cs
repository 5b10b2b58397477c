/*
 * Groups the actions, child objects and fields of one database object under its name.
 */
using Velrinex.Database;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface IObjectFields
    {
        cActions Actions { get; set; }
        cChildDatabaseObjects ChildDatabaseObjects { get; set; }
        cFields ObjectFields { get; set; }
        string ObjectName { get; set; }
    }
}
