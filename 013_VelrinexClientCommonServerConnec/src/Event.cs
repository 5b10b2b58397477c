using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// The attribute marks this type as part of the surface plugins depend on, so public members
    /// should keep their signatures.
    /// </summary>
    [UsedByPlugins]
    public class Event : IEvent
    {
        private IServerConnector _connector;
        private IPluginObjectBase _forPluginObject;
        private string _name;
        private object _returnValue;
        private object _sender;
        private object _tag;

        /// <summary>
        /// Initializes an instance of <see cref="Event"/>.
        /// </summary>
        /// <param name="connector">The connector to run this event on.</param>
        /// <param name="forPluginObject">The plugin object to run this event on.</param>
        /// <param name="name">The name of the event to be use.</param>
        public Event(IServerConnector connector, IPluginObject forPluginObject, string name)
        {
            this.Connector = connector;
            // The parameter is an IPluginObject but is stored as IPluginObjectBase, so the
            // property setter accepts a wider range of objects than the constructor.
            this.ForPluginObject = forPluginObject;
            this.Name = name;
        }

        /// <summary>
        /// Gets or sets the connector of this database element.
        /// </summary>
        /// <remarks>
        /// The info is needed in case of database events.
        /// Database objects may belong to several database connectors.
        /// </remarks>
        public IServerConnector Connector
        {
            get => this._connector;
            // Setters store the value unchecked, so null is accepted for every property.
            set => this._connector = value;
        }

        /// <summary>
        /// Gets or sets the plugin object the event shall be run on.
        /// </summary>
        public IPluginObjectBase ForPluginObject
        {
            get => this._forPluginObject;
            set => this._forPluginObject = value;
        }

        /// <summary>
        /// Gets or sets the name of the event.
        /// </summary>
        public string Name
        {
            get => this._name;
            set => this._name = value;
        }

        /// <summary>
        /// Gets or sets the return value of the event.
        /// </summary>
        /// <remarks>
        /// The backend uses return value of the events to indicate whether a specific event shall be continue to exccute or not.
        /// A return value of True indicates that the backend shall flow the event to the next subscribed plugin.
        /// </remarks>
        public object ReturnValue
        {
            get => this._returnValue;
            // The return value stays null until set; code reading it must handle null as well as
            // True or False.
            set => this._returnValue = value;
        }

        /// <summary>
        /// Gets or sets the sending instance of this event.
        /// </summary>
        public object Sender
        {
            get => this._sender;
            set => this._sender = value;
        }

        /// <summary>
        /// Gets or sets a user - defined value.
        /// </summary>
        public object Tag
        {
            // The event itself never reads Tag, so callers may store any value here.
            get => this._tag;
            set => this._tag = value;
        }

        /// <summary>
        /// Raised by <see cref="DoOnTheFly"/>.
        /// </summary>
        public static event System.EventHandler OnTheFly;

        /// <summary>
        /// Raises <see cref="OnTheFly"/> at once for the sender, without an event name or
        /// connector (the desktop menu does so when it is disposed).
        /// </summary>
        public static void DoOnTheFly(object sender, System.EventArgs e)
        {
            OnTheFly?.Invoke(sender, e ?? System.EventArgs.Empty);
        }
    }
}
