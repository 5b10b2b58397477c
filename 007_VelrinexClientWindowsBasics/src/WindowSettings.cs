using System;

namespace Velrinex.Client.Windows.Basics
{
    /// <summary>
    /// Class to persist the size, position and state of a Window/Form instance 
    /// </summary>
    [Serializable()]
    public class WindowSettings : PropChangedNotifier, WindowContracts.IBackgroundSettings
    {
        /// <summary>
        /// Defaults give a 640 by 480 window at (200, 200), used until saved values are assigned.
        /// </summary>
        private double _height = 480;
        /// <summary>
        /// Gets or sets whether the window is maximized.
        /// </summary>
        /// <value>
        /// <c>true</c> if the window is maximized.
        /// </value>
        public bool IsMaximized
        {
            get { return _isMaximized; }
            set
            {
                _isMaximized = value;
                // Notifies on every assignment, even when the value is unchanged, so listeners can
                // fire repeatedly for the same state.
                OnPropertyChanged("IsMaximized");
            }
        }

        /// <summary>
        /// Stored independently of the size fields, so Width and Height keep their last values
        /// while maximized.
        /// </summary>
        private bool _isMaximized = false;
        /// <summary>
        /// Gets or sets the Left.
        /// </summary>
        /// <value>
        /// The Left.
        /// </value>
        public double Left
        {
            get { return _Left; }
            set
            {
                // Clamps only the lower bound: a negative Left (e.g. -15) is stored as 0, so the
                // getter may return a different value than was assigned. Top is not clamped and
                // may stay negative.
                _Left = (value < 0) ? 0 : value;
                OnPropertyChanged("Left");
            }
        }

        private double _Left = 200;
        /// <summary>
        /// Gets or sets the Top.
        /// </summary>
        /// <value>
        /// The Top.
        /// </value>
        public double Top
        {
            get { return _Top; }
            set
            {
                _Top = value;
                OnPropertyChanged("Top");
            }
        }

        private double _Top = 200;

        /// <summary>
        /// Gets or sets the Width.
        /// </summary>
        /// <value>
        /// The Width.
        /// </value>
        public double Width
        {
            get { return _Width; }
            set
            {
                _Width = value;
                OnPropertyChanged("Width");
            }
        }

        private double _Width = 640;

        /// <summary>
        /// Gets or sets the Height.
        /// </summary>
        /// <value>
        /// The Height.
        /// </value>
        public double Height
        {
            get { return _height; }
            set
            {
                _height = value;
                OnPropertyChanged("Height");
            }
        }
    }
}
