/*
 * Plain data holder that pairs an object name with its actions, child database objects and field
 * definitions, all settable without checks.
 */
using Velrinex.Database;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector.Entities
{
    public class CObjectFields : IObjectFields
    {
        public cActions Actions { get; set; }
        public cChildDatabaseObjects ChildDatabaseObjects { get; set; }
        public cFields ObjectFields { get; set; }
        public string ObjectName { get; set; }
    }
}
