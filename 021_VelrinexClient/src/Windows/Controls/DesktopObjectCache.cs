using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Reads the field definitions of a database object, and of the child objects its list shows,
    /// through the desktop's connector ahead of the load, so the connector holds them in its cache
    /// when the list builds its columns (VelrinexGrid.LoadData).
    /// </summary>
    public class DesktopObjectCache
    {
        private readonly Func<IServerConnector> getConnector;

        /// <summary>
        /// <paramref name="getConnector"/> gives the desktop's connector at the time of a preload.
        /// </summary>
        public DesktopObjectCache(Func<IServerConnector> getConnector)
        {
            this.getConnector = getConnector;
        }

        /// <summary>
        /// Reads the fields of <paramref name="objectName"/> and of each of
        /// <paramref name="childObjectNames"/> (none when null); <paramref name="onlyRemote"/> is
        /// handed to the connector's GetObjectFields. Without a connector nothing is read.
        /// </summary>
        public async Task PreloadAsync(string objectName, bool onlyRemote, List<string>? childObjectNames)
        {
            IServerConnector connector = getConnector();
            if (connector == null || string.IsNullOrEmpty(objectName))
            {
                return;
            }

            await connector.GetObjectFields(objectName, onlyRemote);

            if (childObjectNames == null)
            {
                return;
            }

            foreach (string childObjectName in childObjectNames)
            {
                await connector.GetObjectFields(childObjectName, onlyRemote);
            }
        }
    }
}
