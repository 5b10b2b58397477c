namespace Velrinex.Client
{
    /// <summary>
    /// Fixed values of the login view's start: the protocol of the server address and the
    /// command line arguments that ask for the login and the port settings.
    /// </summary>
    public static class Client_Constants
    {
        /// <summary>
        /// The protocol the connector's address starts with; the REST client reaches an address
        /// without one over http.
        /// </summary>
        public const string PROTOCOL = "http";

        /// <summary>
        /// Command line argument (as App's "memorylog") that asks for the login view.
        /// </summary>
        public const string LOGIN_COMMANDLINE_ARGUMENT = "login";

        /// <summary>
        /// Command line argument that asks for the port settings.
        /// </summary>
        public const string PORT_COMMANDLINE_ARGUMENT = "port";
    }
}
