namespace Velrinex.Client
{
    /// <summary>
    /// Texts of the entries DockControl adds to a document tab's context menu.
    /// </summary>
    public static class DockMenuTexts
    {
        /// <summary>Floats the tab in a window of its own.</summary>
        public const string TearOff = "Tear off";

        /// <summary>Docks a floating tab back into the tab group.</summary>
        public const string Dock = "Dock";

        /// <summary>Docks the tab and floats it again as a window of its own.</summary>
        public const string Separate = "Separate";
    }
}
