/*
 * Declares a plugin event that carries its target plugin object, sender, tag, connector and a
 * ReturnValue slot. It also declares a list of events that can be looked up by name.
 */
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    [UsedByPluginsAttribute]
    public interface IEvent
    {
        IPluginObjectBase ForPluginObject { get; set; }
        string Name { get; set; }
        object Sender { get; set; }
        object ReturnValue { get; set; }
        object Tag { get; set; }

        Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector Connector { get; set; }

    }

    [UsedByPluginsAttribute]
    public interface IEvents : System.Collections.Generic.IList<IEvent>, System.Collections.Generic.ICollection<IEvent>, System.Collections.Generic.IEnumerable<IEvent>, System.Collections.IEnumerable
    {
        IEvent Item(string name);

        bool Exists(string name);

        /// <summary>
        /// The @ prefix lets the C# keyword event serve as the parameter name.
        /// </summary>
        [UsedByPluginsAttribute]
        void Add(IEvent @event);
    }
}
