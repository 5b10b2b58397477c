using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Stores data of a velrinex app
    /// </summary>
    public class VelrinexApp
    {
        #region FIELD

        /// <summary>
        /// Plain backing fields with no defaults: every member starts null until a caller sets it,
        /// and the setters accept null or empty values without checks.
        /// </summary>
        private string _name;
        /// <summary>
        /// A Brush is a WPF Freezable; an unfrozen brush assigned here is shared by reference, so
        /// changing it later alters every tile using it.
        /// </summary>
        private Brush _foregroundBrush;
        private string _header;
        private string _path;
        private string _toolTip;

        #endregion FIELD

        #region PROP

        /// <summary>
        /// Returns or sets the name of the app
        /// </summary>
        public string Name { get => _name; set => _name = value; }

        /// <summary>
        /// Returns or sets the foreground of the app
        /// </summary>
        public Brush Foreground
        {
            get => _foregroundBrush;
            set => _foregroundBrush = value;
        }

        /// <summary>
        /// Returns or sets the header of the app
        /// </summary>
        public string Header
        {
            get => _header;
            set => _header = value;
        }

        /// <summary>
        /// Returns or sets the path where the app is hosted
        /// </summary>
        public string Path
        {
            // Stored exactly as given; nothing here checks that the location exists or is well
            // formed.
            get => _path;
            set => _path = value;
        }

        /// <summary>
        /// Returns or sets the icon of the app (its button's image on the button bar)
        /// </summary>
        public ImageSource Icon { get; set; }

        /// <summary>
        /// Returns or set the tooltip of the app
        /// </summary>
        public string ToolTip
        {
            get => _toolTip;
            set => _toolTip = value;
        }

        #endregion PROP
    }
}
