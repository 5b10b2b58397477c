using System;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.ServerInterface
{
    /// <summary>
    /// Checks what the connection needs on this machine and logs what is missing.
    /// </summary>
    public static class EnvironmentCheck
    {
        public static void CheckEnvironment(IServerConnector? serverConnector)
        {
            if (serverConnector == null)
            {
                Log.Warn(typeof(EnvironmentCheck), "No server connector.");
                return;
            }

            if (!ServerConnector.IsNetworkAvailable)
                Log.Warn(typeof(EnvironmentCheck), "No network is available on " + Environment.MachineName + ".");
        }
    }
}
