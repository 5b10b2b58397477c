namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    /// <summary>
    /// The application a session is registered as (IServerConnector.Application): its name as the
    /// client registers it and the client (tenant) the session was registered for, if any.
    /// </summary>
    public class ApplicationInfo
    {
        /// <summary>
        /// The application the session registered as (the application type sent with RegisterSession).
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The client GUID sent with RegisterSession; null when the session chose none.
        /// </summary>
        public string ClientId { get; set; }
    }
}
