namespace Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus
{
    /// <summary>
    /// The log lines the work menu writes for an action that it does not carry out.
    /// </summary>
    public static class Trace
    {
        public const string NOT_IMPLEMENTED = "The work menu action is not implemented.";
        public const string NOT_SUPPORTED = "The work menu action is not supported here.";
    }

    /// <summary>
    /// The texts the work menu shows to the user.
    /// </summary>
    public static class Messages
    {
        public const string NotImplemented = "This function is not available yet.";
    }

    /// <summary>
    /// Shows a short message to the user.
    /// </summary>
    public static class NotificationHelper
    {
        /// <summary>
        /// Shows the message in the client's message box; a null title shows the box's default title.
        /// </summary>
        public static void Show(string title, string message)
        {
            VelrinexMessageBox.Show(title ?? "Velrinex", message);
        }
    }
}
