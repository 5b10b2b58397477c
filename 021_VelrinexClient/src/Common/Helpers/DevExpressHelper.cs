using DevExpress.Xpf.Grid;

namespace Velrinex.Client.Common.Helpers
{
    /// <summary>
    /// Small calls onto the grid suite's controls for code that holds them only as objects.
    /// </summary>
    public static class DevExpressHelper
    {
        /// <summary>
        /// Reloads the rows a grid shows from its source; anything that is not a grid is left alone.
        /// </summary>
        public static void RefreshData(object grid)
        {
            if (grid is DataControlBase dataControl)
            {
                dataControl.RefreshData();
            }
        }
    }
}
