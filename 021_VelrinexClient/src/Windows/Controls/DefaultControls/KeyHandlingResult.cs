/*
 * Mutable value type a key handler returns, reporting whether the key was handled, whether focus
 * should change control, and a previous-direction flag.
 */
using System;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{
    public struct KeyHandlingResult
    {
        #region Properties

        public Boolean Handled { get; set; }

        public Boolean ChangeFocusToOtherControl { get; set; }

        public Boolean IsPrevious { get; set; }

        #endregion
    }
}
