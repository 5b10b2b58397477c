/*
 * Exposes PluginEventsNamesBase under this namespace, marked for plugin use, without adding
 * members.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.ServerConnector {
    [UsedByPluginsAttribute]
    public class PluginEventsNames : PluginEventsNamesBase {
    }
}
