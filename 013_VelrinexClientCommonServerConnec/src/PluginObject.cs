/*
 * Base plugin object that holds a server connector, an event collection, a name and a default
 * flag. Init stores the connector, and DoEvent is an overridable step that does nothing and
 * returns a completed task.
 */
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.ServerConnector
{
    [UsedByPlugins]
    public class PluginObject : IPluginObject, IPluginObjectBase
    {
        private IServerConnector _Connector;

        private bool _Default;

        private IEvents _Events;

        private string _Name;

        public PluginObject()
        {
            Default = false;
            // Each instance starts with its own empty event collection, so subclasses can use
            // Events without a null check unless the setter replaces it.
            Events = new Events();
        }

        [UsedByPlugins]
        public IServerConnector Connector
        {
            get => _Connector;
            set => _Connector = value;
        }

        public bool Default
        {
            get => _Default;
            set => _Default = value;
        }

        /// <summary>
        /// Unless a subclass overrides it, every event is ignored and completes at once.
        /// </summary>
        [UsedByPlugins]
        public virtual Task DoEvent(IEvent @event) => Task.CompletedTask;

        [UsedByPlugins]
        public IEvents Events
        {
            get => _Events;
            set => _Events = value;
        }

        /// <summary>
        /// Connector stays null until Init or its setter runs, so an override should call the base
        /// or set Connector itself.
        /// </summary>
        [UsedByPlugins]
        public virtual void Init(IServerConnector connector)
        {
            Connector = connector;
        }

        public string Name
        {
            get => _Name;
            set => _Name = value;
        }
    }
}
