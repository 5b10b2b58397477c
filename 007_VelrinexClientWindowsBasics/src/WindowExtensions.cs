namespace Velrinex.Client.Windows.Basics
{
    using System.Windows;

    /// <summary>
    /// Extension Methods for the Wpf Window
    /// </summary>
    public static class WindowExtensions
    {
        #region Methods

        /// <summary>
        /// Centers the window on the main window at start, or on the screen if there is no main window.
        /// </summary>
        public static void SetStartupToCenterMainWindow(this Window window)
        {
            // Without a main window there is nothing to own this window, so it falls back to
            // screen centering.
            if (Application.Current.MainWindow == null)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                return;
            }

            // CenterOwner only takes effect with an Owner set; both must be assigned before the
            // window is shown. Owning it also keeps the dialog above the main window.
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.Owner = Application.Current.MainWindow;
        }
        #endregion

        #region InnerTypes
        #endregion

        #region Fields
        #endregion

        #region Properties
        #endregion

        #region Ctor
        #endregion

        #region Operations

        #endregion

        #region Actions
        #endregion

        #region StaticMethods
        #endregion
    }
}
