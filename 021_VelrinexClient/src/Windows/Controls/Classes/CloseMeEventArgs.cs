/*
 * Event data for a close request, holding tab and refresh flags and the sending object and
 * control, all defaulting to false or null.
 */
namespace Velrinex.Client.Windows.Controls.Classes
{
    using System;

    public class CloseMeEventArgs : EventArgs
    {
        #region Public Properties

        public bool JumpToParentTab { get; set; } = false;

        public bool RefreshParentData { get; private set; } = false;

        public object FromSender { get; set; } = null;

        public object FromControl { get; set; } = null;
        #endregion Public Properties
    }
}
