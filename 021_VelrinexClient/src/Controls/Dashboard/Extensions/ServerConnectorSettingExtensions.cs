using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    /// <summary>
    /// The saved settings (filters, designs ...) of a database object, as the setting bars list them.
    /// </summary>
    public static class ServerConnectorSettingExtensions
    {
        /// <summary>
        /// The setting objects of one type (typeName, type) that the named database object holds.
        /// No server method of this version lists them (the other versions of DatabaseHelper load
        /// them over server methods that stand nowhere), so the list is empty.
        /// </summary>
        public static Task<IEnumerable<SettingObjectModel>> GetSettingObjectsAsync(this IServerConnector connector, string databaseObjectName, string typeName, SettingType type, bool force, bool ignoreFieldValue)
        {
            return Task.FromResult<IEnumerable<SettingObjectModel>>(new List<SettingObjectModel>());
        }
    }
}
