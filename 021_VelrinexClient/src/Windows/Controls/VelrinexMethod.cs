/*
 * Holds five settable values for one method entry: a name, header, path, tooltip text and a WPF
 * brush for the text colour. Each property reads and writes its own private field with no
 * validation, defaults or change notification, so callers fill the entry by setting properties
 * after the empty constructor runs.
 */
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// object to create methods in rib objects
    /// </summary>
    public class VelrinexMethod
    {
        /// <summary>
        /// create a method
        /// </summary>
        public VelrinexMethod()
        {

        }

        /// <summary>
        /// method name
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                // The value is stored as given, so null or an empty string stays as is until the
                // caller sets it again.
                this._name = value;
            }
        }
        private string _name;

        /// <summary>
        /// font color
        /// </summary>
        public Brush Foreground
        {
            get
            {
                return this._foreground;
            }
            set
            {
                // Any Brush, including null, is accepted; nothing here freezes or copies it.
                this._foreground = value;
            }
        }
        private Brush _foreground;

        /// <summary>
        /// Header
        /// </summary>
        public string Header
        {
            get
            {
                return this._header;
            }
            set
            {
                this._header = value;
            }
        }
        private string _header;


        /// <summary>
        /// Path
        /// </summary>
        public string Path
        {
            get
            {
                return this._path;
            }
            set
            {
                // Stored as plain text; nothing in this class checks that it points to an existing
                // location.
                this._path = value;
            }
        }
        private string _path;

        /// <summary>
        /// ToolTip
        /// </summary>
        public string ToolTip
        {
            get
            {
                return this._toolTip;
            }
            set
            {
                this._toolTip = value;
            }
        }
        private string _toolTip;
    }
}
