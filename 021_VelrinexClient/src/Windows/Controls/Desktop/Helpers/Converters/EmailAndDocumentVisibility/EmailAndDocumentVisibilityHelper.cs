/*
 * Holds bindable view state for email and document commands: an object name and five boolean
 * flags. Each setter returns early when the new value equals the stored one; otherwise it stores
 * the value and calls OnPropertyChanged with the property's name. The constructor presets
 * AllowPin, AllowMoreActions and AllowSubtables to true by writing the fields directly.
 */
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.EmailAndDocumentVisibility
{
    public class EmailAndDocumentVisibilityHelper : PropertyChangedBase
    {
        private string objectName;
        private bool detailViewHasGridActivated;
        private bool isNewEmail;
        private bool allowPin;
        private bool allowMoreActions;
        private bool allowSubtables;

        public string ObjectName
        {
            get => this.objectName;
            set
            {
                // string.Equals on two strings compares ordinally, and two nulls count as equal,
                // so assigning null to a new instance, whose name starts null, calls nothing.
                if (string.Equals(this.objectName, value))
                {
                    return;
                }

                this.objectName = value;
                this.OnPropertyChanged(nameof(EmailAndDocumentVisibilityHelper.ObjectName));
            }
        }

        public bool DetailViewHasGridActivated
        {
            get => this.detailViewHasGridActivated;
            set
            {
                if (this.detailViewHasGridActivated == value)
                {
                    return;
                }

                this.detailViewHasGridActivated = value;
                this.OnPropertyChanged(nameof(EmailAndDocumentVisibilityHelper.DetailViewHasGridActivated));
            }
        }

        /// <summary>
        /// IsNewEmail and DetailViewHasGridActivated start false because the constructor leaves
        /// them unset.
        /// </summary>
        public bool IsNewEmail
        {
            get => this.isNewEmail;
            set
            {
                if (this.isNewEmail == value)
                {
                    return;
                }

                this.isNewEmail = value;
                this.OnPropertyChanged(nameof(EmailAndDocumentVisibilityHelper.IsNewEmail));
            }
        }

        public bool AllowPin
        {
            get => this.allowPin;
            set
            {
                if (this.allowPin == value)
                {
                    return;
                }

                this.allowPin = value;
                this.OnPropertyChanged(nameof(EmailAndDocumentVisibilityHelper.AllowPin));
            }
        }

        public bool AllowMoreActions
        {
            get => this.allowMoreActions;
            set
            {
                if (this.allowMoreActions == value)
                {
                    return;
                }

                this.allowMoreActions = value;
                this.OnPropertyChanged(nameof(EmailAndDocumentVisibilityHelper.AllowMoreActions));
            }
        }

        public bool AllowSubtables
        {
            get => this.allowSubtables;
            set
            {
                if (this.allowSubtables == value)
                {
                    return;
                }

                this.allowSubtables = value;
                this.OnPropertyChanged(nameof(EmailAndDocumentVisibilityHelper.AllowSubtables));
            }
        }

        /// <summary>
        /// Writing the backing fields rather than the properties means construction makes no
        /// OnPropertyChanged calls. A later assignment of true to AllowPin is then ignored as
        /// unchanged, while false notifies.
        /// </summary>
        public EmailAndDocumentVisibilityHelper()
        {
            this.allowPin = true;
            this.allowMoreActions = true;
            this.allowSubtables = true;
        }
    }
}
