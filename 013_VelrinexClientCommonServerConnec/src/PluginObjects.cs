/*
 * Plugin list that matches plugins by Name: Exists compares names rather than references, and Item
 * fetches by name.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector
{
    public class PluginObjects : List<IPluginObjectBase>, IPluginObjects
    {
        public bool Exists(IPluginObjectBase xPluginObject)
        {
            return Exists(pluginObject => pluginObject.Name == xPluginObject.Name);
        }

        public IPluginObjectBase Item(string name)
        {
            // Returns the first plugin with that name, or null when none matches.
            return Find(pluginObject => pluginObject.Name == name);
        }
    }
}
