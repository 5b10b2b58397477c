/*
 * Declares a WPF label that only stores a bound VelrinexObject, its desktop, a brush and a caption
 * in plain fields; it has no constructor, so all four start null and its Content is left unset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Velrinex.Client.Windows.Controls;

namespace ObjectLabels
{
    internal class ObjectLabel : Label
    {
        private VelrinexObject _orige;
        private VelrinexDesktop _desktop;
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
        /// This hides Label.Foreground, so reads and writes made through an ObjectLabel reach only
        /// _brush and do not change the drawn colour, while code holding it as a Label sees the
        /// inherited property.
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
    }
}
