namespace Velrinex.Client.Windows.Basics
{
    /// <summary>
    /// Client-wide switches and names that LoginManager and the report printing read.
    /// </summary>
    public static class ClientSettings
    {
        /// <summary>
        /// The names of the user parameters a report reads (VelrinexListLabel.ActiveUser).
        /// </summary>
        public static class Parameters
        {
            public const string XParameterXFlexParameter1 = "XFlexParameter1";
            public const string XParameterXFlexParameter2 = "XFlexParameter2";
            public const string XParameterXFlexParameter3 = "XFlexParameter3";
            public const string XParameterXFlexParameter4 = "XFlexParameter4";
            public const string XParameterXFlexParameter5 = "XFlexParameter5";
        }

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
