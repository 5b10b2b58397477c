namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    /// <summary>
    /// Connection and login settings saved between runs.
    /// </summary>
    public interface ILoginData
    {
        string InboxDirectory { get; }
        string Server { get; set; }
        string AutomaticLogoffAfter { get; set; }
        /// <summary>
        /// Port is kept as text, not a number.
        /// </summary>
        string Port { get; set; }
        bool LoadPlugins { get; set; }
        bool PreviewVersion { get; set; }
        string Database { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string Language { get; set; }
        /// <summary>
        /// Set once the login has completed (the main window marks it after the login).
        /// </summary>
        bool LoginCompleted { get; set; }
    }
}
