using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using System.Linq;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Implements a list of events.
    /// </summary>
    [UsedByPlugins]
    public class Events : System.Collections.Generic.List<IEvent>, IEvents
    {
        /// <summary>
        /// Adds an event to the list unless an event with the same name for the same plugin object is already in it.
        /// </summary>
        /// <param name="event">The <see cref="IEvent"/> to be added to the list.</param>
        public new void Add(IEvent @event)
        {
            // Duplicates are matched by name plus plugin object reference (interface ==, not
            // Equals), so the same name may be listed once per plugin object; a null event throws
            // here.
            if (!this.Any(myEvent => myEvent.Name == @event.Name && myEvent.ForPluginObject == @event.ForPluginObject))
            {
                base.Add(@event);
            }
        }

        /// <summary>
        /// Gets a value indicating whether any event in the event list has the name passed to this method.
        /// </summary>
        /// <param name="name">Name of the event.</param>
        /// <returns>True if name is in list otherwise false.</returns>
        public bool Exists(string name)
        {
            // Matches by name alone across all plugin objects, so this returns true even if only
            // another object's event has that name.
            return base.Exists(@event => @event.Name == name);
        }

        /// <summary>
        /// Gets the first event in the eventlist with the given name.
        /// </summary>
        /// <param name="name">The name of the event.</param>
        /// <returns>The event or null if none is found.</returns>
        public IEvent Item(string name)
        {
            // When several plugin objects registered the same name, the earliest added event wins.
            return base.Find(@event => @event.Name == name);
        }
    }
}
