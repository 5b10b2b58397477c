/*
 * Declares plugin objects. Each has a name, a connector, its events and a Default flag, is set up
 * through Init, and receives events through the awaitable DoEvent. IPluginObject adds nothing to
 * the base, and IPluginObjects collects them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    [UsedByPluginsAttribute]
    public interface IPluginObjectBase
    {
        string Name { get; set; }
        Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector Connector { get; set; }
        Velrinex.Client.Common.DataLayer.ServerClasses.IEvents Events { get; set; }
        bool Default { get; set; }

        /// <summary>
        /// Connector can also be set directly, so Init is not the only way to give an object its
        /// connector.
        /// </summary>
        void Init(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector);
        Task DoEvent(Velrinex.Client.Common.DataLayer.ServerClasses.IEvent @event);
    }

    /// <summary>
    /// A plugin object the connector hands its events to (see Event, PluginObject).
    /// </summary>
    [UsedByPluginsAttribute]
    public interface IPluginObject : IPluginObjectBase
    {
    }

    public interface IPluginObjects : IList<IPluginObjectBase>, ICollection<IPluginObjectBase>, IEnumerable<IPluginObjectBase>, System.Collections.IEnumerable
    {
        /// <summary>
        /// Exists takes a plugin object instance, not a name, unlike the name lookups of IEvents.
        /// </summary>
        bool Exists(IPluginObjectBase xPluginObject);
    }
}
