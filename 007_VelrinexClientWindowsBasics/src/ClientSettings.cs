namespace Velrinex.Client.Windows.Basics
{
    /// <summary>
    /// Client-wide switches that LoginManager reads.
    /// </summary>
    public static class ClientSettings
    {
        public static class TextLang
        {
            /// <summary>
            /// Whether a missing network is kept from the user while the client runs without a
            /// server (MockServerConnection).
            /// </summary>
            public static bool IsExceptionSupressed { get; set; }
        }
    }
}
