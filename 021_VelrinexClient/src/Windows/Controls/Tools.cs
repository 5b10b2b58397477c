using System.Collections.Specialized;
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Resource keys and small helpers of the desktop menu tiles. The keys name the styles and
    /// brushes that the application's resources hold for the tiles, and the template part that
    /// shows a tile's selection.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Name of the grid in a tile's template that shows the selection.
        /// </summary>
        public const string DesktopItemSelectionGrid = "DesktopItemSelectionGrid";

        public const string DesktopItemSelectedBackground = "DesktopItemSelectedBackground";
        public const string DesktopItemButtonNormal = "DesktopItemButtonNormal";
        public const string DesktopItemButtonNormalBackground = "DesktopItemButtonNormalBackground";
        public const string DesktopItemButtonSimple = "DesktopItemButtonSimple";
        public const string GroupTextBackgroundIsFilteredColor = "GroupTextBackgroundIsFilteredColor";
        public const string GroupTextBackgroundIsNotFilteredColor = "GroupTextBackgroundIsNotFilteredColor";

        /// <summary>
        /// Style of a text box drawn with its border (the text box of TextBoxWithButton).
        /// </summary>
        public const string GlobalTextBoxControlWithBorder = "GlobalTextBoxControlWithBorder";

        /// <summary>
        /// The system's double-click time in milliseconds.
        /// </summary>
        public static int DoubleClickTime => System.Windows.Forms.SystemInformation.DoubleClickTime;

        /// <summary>
        /// The files of a drop whose data reports the FileDrop format without being a DataObject
        /// with a file drop list; empty when the data holds no file names.
        /// </summary>
        public static StringCollection ExtractDroppedFiles(DragEventArgs e)
        {
            var files = new StringCollection();
            if (e.Data.GetData(DataFormats.FileDrop) is string[] names)
                files.AddRange(names);
            return files;
        }
    }
}
