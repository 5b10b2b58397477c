/*
 * Defines two WPF label controls that carry Velrinex context alongside their displayed text.
 * DesktopLabel holds a desktop, string keys, a caption and a search filter, and is drawn black on
 * a transparent background. BrushLabel has a white background and binds a VelrinexObject together
 * with a caption and a brush. Both keep their data in plain fields that raise no change
 * notification, and both offer a Dispose method that only passes the label to
 * Move2Control.SetObjectName.
 */
using Velrinex.Client.Common.IO;
using Velrinex.Client.CommonControls;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using System.Windows.Media;

namespace DesktopLabels
{
    internal class DesktopLabel : System.Windows.Controls.Label
    {
        private VelrinexDesktop _desktop;
        private string _itemKey;
        private string _ObjectName;
        private string _caption;

        internal VelrinexDesktop Desktop
        {
            get { return _desktop; }
            set { _desktop = value; }
        }

        internal string ItemKey
        {
            get { return _itemKey; }
            set { _itemKey = value; }
        }

        internal string ObjectName
        {
            get { return _ObjectName; }
            set { _ObjectName = value; }
        }

        internal string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        // The search text the label's object is opened with again (the menu's "more results" label).
        private string _filter;

        internal string Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        /// <summary>
        /// Only Content is taken from text; Caption, ItemKey and the other fields stay null until
        /// assigned, whereas BrushLabel also copies its text into Caption.
        /// </summary>
        internal DesktopLabel(string text)
        {
            this.Background = Brushes.Transparent;
            this.Foreground = Brushes.Black;
            this.Content = text;
        }

        /// <summary>
        /// Neither label type declares IDisposable, so this runs only when called explicitly, and
        /// the method itself changes none of the label's own fields.
        /// </summary>
        public void Dispose()
        {
            Move2Control.SetObjectName(this, string.Empty);
        }
    }
}

namespace BrushLabels
{
    internal class BrushLabel : System.Windows.Controls.Label
    {
        private VelrinexDesktop _desktop;
        private VelrinexObject _orige;
        private Brush _brush;
        private string _caption;

        internal VelrinexDesktop Desktop
        {
            get { return _desktop; }
            set { _desktop = value; }
        }

        internal VelrinexObject BoundObject
        {
            get { return _orige; }
            set { _orige = value; }
        }

        /// <summary>
        /// Stores the foreground color
        /// </summary>
        internal Brush Foreground
        {
            get { return _brush; }
            set
            {
                _brush = value;
            }
        }

        internal string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        internal BrushLabel(VelrinexObject objinfo, string text, Brush color)
        {
            this.Background = Brushes.White;
            this.Foreground = Brushes.Transparent;
            this.Content = text;
            this.Caption = text;
            this.BoundObject = objinfo;
            // Foreground here is the property declared in this class, which hides
            // Control.Foreground, so both assignments in this constructor only store into _brush
            // and the last one, color, is kept; the colour the text is actually drawn with is not
            // set by this constructor.
            this.Foreground = color;
        }

        public void Dispose()
        {
            Move2Control.SetObjectName(this, string.Empty);
        }
    }
}
