/*
 * Describes one server object by name, creation time and document flag; an object with a null or
 * empty name counts as empty.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector.Entities
{
    public class CServerObject : IServerObject
    {
        public bool IsDocumentObject { get; set; }
        public string Name { get; set; }
        public System.DateTime? CreateTime { get; set; }
        public bool IsEmpty => string.IsNullOrEmpty(this.Name);
    }
}
