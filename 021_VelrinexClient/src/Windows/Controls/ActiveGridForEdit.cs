/*
 * Keeps one static grid reference that clears itself the first time that grid gets focus; the
 * setter moves the focus subscription from the old grid to the new one.
 */
using System;

namespace Velrinex.Client.Windows.Controls
{
    public abstract class ActiveGridForEdit
    {
        private static VelrinexGrid _grid;

        public static VelrinexGrid Grid
        {
            get { return _grid; }
            set
            {
                // Removing the handler from the old grid leaves only the current grid subscribed.
                if (_grid != null)
                    _grid.GotFocus -= PersistentGridGotFocus;

                _grid = value;

                if (_grid != null)
                    _grid.GotFocus += PersistentGridGotFocus;
            }
        }

        private static void PersistentGridGotFocus(object sender, EventArgs e)
        {
            if (_grid == null || !_grid.Equals(sender))
                return;

            _grid.GotFocus -= PersistentGridGotFocus;
            _grid = null;
        }
    }
}
