using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// The server was restarted and the client has to log in again; the application reports it once
    /// and shuts down.
    /// </summary>
    public class ServerExceptionReinitialize : ServerExceptionReinitializeBase
    {
        public ServerExceptionReinitialize()
            : base()
        { }

        public ServerExceptionReinitialize(string message)
            : base(message)
        { }
    }
}
