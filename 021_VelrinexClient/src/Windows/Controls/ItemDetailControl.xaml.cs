using System;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public class OrderPositionDesc
    {
        public int? PositionNumber { get; set; }

        public string NotDeliverableList { get; set; }
    }

    public class DummyVelrinexPlugin : PluginObject
    {
        public override async Task DoEvent(IEvent @event)
        {
            // The base handler runs first, so its work on the event is done before this plugin
            // supplies a control.
            await base.DoEvent(@event);

            if (string.Equals(@event.Name, "new_items", StringComparison.OrdinalIgnoreCase))
            {
                // Data of any other type gives null, and the event is left untouched.
                var ev = @event.Tag as VelrinexDetailViewEx.EventCreateDetailControl;
                if (ev != null)
                {
                    if (string.Equals(ev.ChildDatabaseObject.DatabaseObjectName, "", StringComparison.OrdinalIgnoreCase))
                    {
                        var propGrid = new VelrinexPropertyGrid(ev.Connector, ev.ParentObjectName, ev.ChildDatabaseObject);
                        ev.CreatedControl = propGrid;
                        // Handled is set only after CreatedControl is assigned, so an event marked
                        // handled here always carries the property grid.
                        ev.Handled = true;
                    }
                }
            }
        }

        public override void Init(IServerConnector connector)
        {
            base.Init(connector);
            // Registers for the "new_items" event once base setup is done; DoEvent matches that
            // name ignoring case.
            this.Events.Add(new Event(connector, this, "new_items"));
        }
    }
}
