/*
 * Holds the bindable state for a selection box's buttons and popup, and raises property-change
 * notifications only when a value actually changes. The popup's visibility is derived: it reads as
 * hidden outside canvas mode, so switching canvas mode also re-announces the popup property. A
 * one-shot ignore flag lets a caller swallow the next request to show the popup.
 */
namespace Velrinex.Client.Windows.Controls.DefaultControls.SelectionBoxHelpers
{
    #region USING_DIRECTIVES

    using Velrinex.Client.Windows.Controls.Helpers;

    #endregion USING_DIRECTIVES

    /// <summary>
    /// The ViewModel class for a <c>SelectionBox</c> control.
    /// </summary>
    public class SelectionBoxButtonHelper : PropertyChangedBase
    {
        private bool isCanvasMode;

        /// <summary>
        /// Changing this also announces IsPopupVisible because the popup getter depends on it;
        /// without that second notification, bound views would keep the old popup state.
        /// </summary>
        public bool CanvasMode
        {
            get
            {
                return this.isCanvasMode;
            }
            set
            {
                if (this.isCanvasMode != value)
                {
                    this.isCanvasMode = value;
                    this.OnPropertyChanged(nameof(this.CanvasMode));
                    this.OnPropertyChanged(nameof(this.IsPopupVisible));
                }
            }
        }

        private bool isReadOnly;

        /// <summary>
        /// Set by the selection box from its IsEnabled state.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this.isReadOnly;
            }
            set
            {
                if (this.isReadOnly != value)
                {
                    this.isReadOnly = value;
                    this.OnPropertyChanged(nameof(this.IsReadOnly));
                }
            }
        }

        private bool buttonFilterEnabled = true;

        /// <summary>
        /// Whether the filter button can be used; the selection box turns it off while it uses
        /// its regular popup.
        /// </summary>
        public bool ButtonFilterEnabled
        {
            get
            {
                return this.buttonFilterEnabled;
            }
            set
            {
                if (this.buttonFilterEnabled != value)
                {
                    this.buttonFilterEnabled = value;
                    this.OnPropertyChanged(nameof(this.ButtonFilterEnabled));
                }
            }
        }

        private bool isAddNewVisible;

        public bool IsAddNewVisible
        {
            get
            {
                return this.isAddNewVisible;
            }
            set
            {
                if (this.isAddNewVisible != value)
                {
                    this.isAddNewVisible = value;
                    this.OnPropertyChanged(nameof(this.IsAddNewVisible));
                }
            }
        }

        private bool isInfoVisible;

        public bool IsInfoVisible
        {
            get
            {
                return this.isInfoVisible;
            }
            set
            {
                if (this.isInfoVisible != value)
                {
                    this.isInfoVisible = value;
                    this.OnPropertyChanged(nameof(this.IsInfoVisible));
                }
            }
        }

        private bool isClearVisible;

        public bool IsClearVisible
        {
            get { return this.isClearVisible; }
            set
            {
                if (this.isClearVisible != value)
                {
                    this.isClearVisible = value;

                    this.OnPropertyChanged(nameof(this.IsClearVisible));
                }
            }
        }

        private bool isPopupVisible;

        public bool IsPopupVisible
        {
            get
            {
                // Outside canvas mode the popup always reads hidden, whatever was stored. A stored
                // true reappears once canvas mode turns on: for example, set IsPopupVisible to
                // true while CanvasMode is false, then set CanvasMode to true, and the getter
                // returns true.
                if (!this.CanvasMode)
                {
                    return false;
                }

                return this.isPopupVisible;
            }
            set
            {
                // A pending ignore swallows exactly one request to show: the flag is cleared, the
                // stored value stays as it was and nothing is announced. Requests to hide pass
                // through and leave the flag pending.
                if (this.IgnoreNextPopopShow && value)
                {
                    this.IgnoreNextPopopShow = false;
                    return;
                }

                // The value is stored even outside canvas mode, so this notification can announce
                // a change that the getter does not yet expose.
                if (this.isPopupVisible != value)
                {
                    this.isPopupVisible = value;
                    this.OnPropertyChanged(nameof(this.IsPopupVisible));
                }
            }
        }

        private bool ignoreNextPopupShow;

        /// <summary>
        /// This is a plain flag with no change notification. Within this class only the
        /// IsPopupVisible setter resets it, so it stays set until the next true assignment arrives.
        /// </summary>
        public bool IgnoreNextPopopShow
        {
            get
            {
                return this.ignoreNextPopupShow;
            }
            set
            {
                this.ignoreNextPopupShow = value;
            }
        }
    }
}
