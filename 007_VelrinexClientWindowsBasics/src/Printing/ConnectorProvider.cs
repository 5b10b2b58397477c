using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// The connection the reports read through (the current one) and the environment they print
    /// in.
    /// </summary>
    public static class ConnectorProvider
    {
        public static ReportEnvironment Environment { get; } = new ReportEnvironment();

        public static IServerConnector GetConnector()
        {
            return ServerConnector.CurrentConnector;
        }
    }
}
