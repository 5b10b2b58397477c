using System;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{
    /// <summary>
    /// A control's request to its host to show it full screen (Requested true) or to put it back.
    /// </summary>
    public class WindowStateChangeRequestEventArgs : EventArgs
    {
        public WindowStateChangeRequestEventArgs(bool requested)
        {
            Requested = requested;
        }

        public bool Requested { get; }
    }
}
